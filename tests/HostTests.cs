/*
 * Registers a scene built from level 1-1, loads it and runs 0.6 seconds, then checks the camera
 * target, the current robot, the destination lights and the playing flag.
 */
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void LevelSceneSetsUpCameraAndDestinationLights()
	{
		World.Reset();
		Host.Scene("test_level", () => Scenes.Level(1, 1));
		Host.Load("test_level");
		Host.Run(0.6f);

		Assert.Equal("FireRobot", RelationManager<CameraScrolling>.GetInstance().GetTarget().name);
		Assert.Same(GlobalManager.curTarget, GameObject.Find("FireRobot").transform);
		Transform goal = GameObject.Find("Destination").transform;
		Assert.Equal(4, goal.childCount);
		// GetComponentsInChildren skips inactive children but includes the parent's own Transform,
		// hence the minus one: of the four children, two are active.
		Assert.Equal(2, goal.GetComponentsInChildren<Transform>().Length - 1);
		Assert.True(GlobalManager.isPlaying);
	}
}
