/*
 * Covers robot control: walking by touch pad and axis, jumping, falling, animation, death, camera
 * follow and zoom, switching the controlled robot, pushing bodies and riding moving platforms.
 * Small helpers wrap the Host input calls. Key and Wheel hold an input for one frame and release
 * it, and Click turns a world position into a screen point for a mouse press. Each test resets the
 * world and loads the default level, where the FireRobot starts under control and the IceRobot
 * stands at (-2, 1, 0).
 */
using UnityEngine;
using Xunit;

public class RobotTests
{
	static GameObject Named(string n) { return GameObject.Find(n); }
	static Controller2D Controller(GameObject g) { return g.GetComponent<Controller2D>(); }
	static Animation Anim(GameObject g) { return g.GetComponent<Animation>(); }
	/// <summary>
	/// Returns the name of the clip last played by the SoundController's AudioSource, or null when
	/// none has played, so tests can also assert silence.
	/// </summary>
	static string Sound() { AudioClip c = Named("SoundController").GetComponent<AudioSource>().lastPlayed; return c ? c.name : null; }
	static Vector3 Pos(GameObject g) { return g.transform.position; }
	static void At(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y, 0); }
	/// <summary>
	/// The key is down for one frame and up for another, so both the press and the release are
	/// seen.
	/// </summary>
	static void Key(KeyCode k) { Host.Key(k, true); Host.Frame(); Host.Key(k, false); Host.Frame(); }
	static void Click(GameObject g)
	{
		// The viewport point runs from 0 to 1 across the view, and scaling it by the screen size
		// gives the pixel position the mouse press needs.
		Vector3 v = Camera.main.WorldToViewportPoint(Pos(g));
		Host.Mouse(new Vector3(v.x * Screen.width, v.y * Screen.height, 0), true);
		Host.Frame();
		// The release is set without running a frame, so it takes effect on the next frame the
		// test runs.
		Host.Mouse(Vector3.zero, false);
	}
	static GameObject Box(string name, float x, float y, float w, float h, bool body)
	{
		GameObject g = Scenes.Solid<BoxCollider>(name, null, x, y, w, h).gameObject;
		// body adds a Rigidbody so the box falls and can be pushed; without it the box is a fixed
		// solid.
		if (body) g.AddComponent<Rigidbody>();
		return g;
	}
	/// <summary>
	/// Positive values shorten the distance: 14 brings it to 6, and 100 clamps it at 5.
	/// </summary>
	static void Wheel(float v) { Host.Axis("Mouse ScrollWheel", v); Host.Frame(); Host.Axis("Mouse ScrollWheel", 0); }
	static float CamX() { return Pos(Named("FollowCamera")).x; }

	[Fact]
	public void R1_PadAndAxisWalkTheControlledRobotAndTurnIt()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot");
		// 30 frames of the right pad are enough to move the robot past x 0.5 and turn it to face
		// right, at 90 degrees.
		for (int i = 0; i < 30; i++) { Named("HUD").SendMessage("RightTouchPadPressed"); Host.Frame(); }
		Assert.True(Pos(fire).x > 0.5f);
		Assert.Equal(90, fire.transform.eulerAngles.y, 0);
		Host.Axis("Horizontal", -1);
		Host.Run(1);
		Assert.True(Pos(fire).x < 0);
		Assert.Equal(270, fire.transform.eulerAngles.y, 0);
		// The robot that is not under control stays where it started.
		Assert.Equal(new Vector3(-2, 1, 0), Pos(Named("IceRobot")));
		Assert.True(Controller(fire).IsGrounded());
	}

	[Fact]
	public void R1_ConveyorBeltShiftsTheRobotOnItItsWay()
	{
		World.Reset(); World.Level();
		GameObject belt = Box("ConveyorBelt", -10, 3, 4, 1, false), ice = Named("IceRobot");
		GameObject trigger = Scenes.Obj("Trigger", belt, -10, 3);
		BoxCollider t = trigger.AddComponent<BoxCollider>();
		t.isTrigger = true;
		t.size = new Vector3(1, 1.2f, 1);
		trigger.AddComponent<ConveyorBelt>().isRightDirection = false;
		At(ice, -10, 4);
		Host.Run(1);
		// Moving left, the belt shifts the robot 0.6 units in one second while its height stays 4.
		Assert.Equal(-10.6f, Pos(ice).x, 2);
		Assert.Equal(4, Pos(ice).y, 2);
	}

	[Fact]
	public void R2_JumpPadJumpsRisesFallsAndLands()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot");
		Named("HUD").SendMessage("JumpTouchPadPressed");
		Host.Frame();
		Assert.True(Controller(fire).IsJumping());
		Assert.True(Anim(fire).IsPlaying("jump"));
		Assert.Equal("sound22", Sound());
		float top = 0;
		int frames = 0;
		// The 120-frame cap stops the loop if the robot never lands. top records the highest
		// point, about one unit above the starting height of 1.
		while (!Controller(fire).IsGrounded() && frames++ < 120) { Host.Frame(); top = Mathf.Max(top, Pos(fire).y); }
		Assert.InRange(top, 1.9f, 2.1f);
		Assert.Equal(1, Pos(fire).y, 2);
		Assert.False(Controller(fire).IsJumping());
		Assert.True(Anim(fire).IsPlaying("jumpFall"));
	}

	[Fact]
	public void NoJumpWhileFallingOffALedge()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot");
		// x -40 is off the floor, so the robot is already falling after 0.3 s.
		At(fire, -40, 1);
		Host.Run(0.3f);
		Named("HUD").SendMessage("JumpTouchPadPressed");
		Host.Frame();
		Assert.False(Controller(fire).IsJumping());
		Assert.True(Controller(fire).movement.verticalSpeed < 0);
	}

	[Fact]
	public void R3_AnimationFollowsMovementDeathAndLostCamera()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot"), ice = Named("IceRobot");
		Host.Axis("Horizontal", 1);
		Host.Frame();
		Assert.True(Anim(fire).IsPlaying("walk"));
		Host.Axis("Horizontal", 0);
		Host.Frame();
		Assert.True(Anim(fire).IsPlaying("idle"));
		// Tab hands control to the IceRobot and leaves the FireRobot idle.
		Key(KeyCode.Tab);
		bool leisure = false;
		for (int i = 0; i < 250; i++) {
			Host.Frame();
			// Only frames 235 to 249 count, so an idle action must be playing in that late window.
			foreach (string a in new[] { "action01", "action02", "action03" }) leisure |= Anim(fire).IsPlaying(a) && i >= 235;
		}
		Assert.True(leisure);
		ice.SendMessage("DidDead");
		Assert.True(Anim(ice).IsPlaying("death"));
		Assert.Equal("sound13", Sound());
		ice.SendMessage("DidDeadInDeathArea");
		// A second death message leaves the last sound at sound13.
		Assert.Equal("sound13", Sound());
		fire.SendMessage("DidDeadKillByBuzzer");
		Assert.True(GlobalManager.isGameOver);
		// After 1.1 s the game-over menu is up and time is stopped.
		Host.Run(1.1f);
		Assert.True(Named("HUD").transform.Find("MenuGameOver").gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void R4_CameraFollowsTargetAndZooms()
	{
		World.Reset(); World.Level();
		CameraScrolling cam = World.Find<CameraScrolling>("FollowCamera");
		Wheel(14);
		Assert.Equal(6, cam.distance);
		At(Named("FireRobot"), 10, 1);
		Host.Run(5);
		// The camera is expected at the robot's x, two units above its y of 1, and back by the
		// distance 6 on z.
		Assert.True((Pos(Named("FollowCamera")) - new Vector3(10, 3, -6)).magnitude < 0.01f);
		cam.SendMessage("IncreseDistance");
		Assert.Equal(7, cam.distance);
		cam.SendMessage("DecreseDistance");
		Host.Key(KeyCode.K, true);
		Host.Run(0.5f);
		// Holding K for 0.5 s raises the distance from 6 by 0.9, a rate of 1.8 per second. Holding
		// J as long brings it back to 6.
		Assert.Equal(6.9f, cam.distance, 3);
		Host.Key(KeyCode.K, false);
		Host.Key(KeyCode.J, true);
		Host.Run(0.5f);
		Assert.Equal(6, cam.distance, 3);
	}

	[Fact]
	public void R5_TabClickAndNameSwitchTheControlledRobot()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot"), ice = Named("IceRobot");
		Key(KeyCode.Tab);
		Assert.Same(ice.transform, GlobalManager.curTarget);
		Assert.True(Controller(ice).canControl);
		Assert.False(Controller(fire).canControl);
		// The arrow marks the controlled robot, three units above it.
		Assert.Equal(Pos(ice) + new Vector3(0, 3, 0), Pos(Named("Arrow")));
		Click(fire);
		Assert.Same(fire.transform, GlobalManager.curTarget);
		Assert.True(Controller(fire).canControl);
		Assert.False(Controller(ice).canControl);
		Assert.Equal("sound23", Sound());
		Named("FollowCamera").SendMessage("SetTargetByName", "IceRobot");
		// The camera target is read back through the RelationManager instance.
		Assert.Same(ice.transform, RelationManager<CameraScrolling>.GetInstance().GetTarget());
	}

	[Fact]
	public void R6_WalkingIntoABodyPushesIt()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot");
		// ControllerAnimation's walk would replace "Push" in the same frame (CrossFade is Play here).
		fire.GetComponent<ControllerAnimation>().enabled = false;
		Rigidbody box = Box("Box", 2, 1, 1, 1, true).GetComponent<Rigidbody>();
		Host.Axis("Horizontal", 1);
		Host.Run(1);
		// A push gives the box a speed between 0.6 and 0.7 along x.
		Assert.InRange(box.velocity.x, 0.6f, 0.7f);
		Assert.True(Pos(box.gameObject).x > 2.1f);
		Assert.True(Anim(fire).IsPlaying("Push"));
		Assert.Equal("sound15", Sound());
	}

	[Fact]
	public void R7_DeathRespawnsAtSpawnPoint()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot");
		At(fire, -40, 1);
		Host.Run(0.5f);
		GlobalManager.isGameOver = true;
		// OnDeath clears the game-over flag, puts the robot back at the spawn point and zeroes its
		// fall speed, even after half a second of falling.
		fire.SendMessage("OnDeath");
		Assert.False(GlobalManager.isGameOver);
		Assert.Equal(new Vector3(0, 1, 0), Pos(fire));
		Assert.Equal(0, Controller(fire).movement.verticalSpeed);
	}

	[Fact]
	public void R8_BodyRidesMovingPlatformAndLeavesIt()
	{
		World.Reset(); World.Level();
		GameObject road = Box("MovingRoad", -10, 3, 4, 1, false), crate = Box("Crate", -10, 5, 1, 1, true);
		crate.AddComponent<MovingPlatformSupport>();
		Host.Run(1);
		Assert.Same(road.transform, crate.transform.parent);
		Assert.Equal("sound16", Sound());
		// 50 steps of 0.02 move the road one unit, and the parented crate follows from -10 to -9.
		for (int i = 0; i < 50; i++) { road.transform.position += new Vector3(0.02f, 0, 0); Host.Frame(); }
		Assert.Equal(-9, Pos(crate).x, 3);
		Assert.Equal(4, Pos(crate).y, 2);
		// An upward kick lifts the crate off the road, and within 0.2 s it is unparented.
		crate.GetComponent<Rigidbody>().velocity = new Vector3(0, 5, 0);
		Host.Run(0.2f);
		Assert.Null(crate.transform.parent);
	}

	[Fact]
	public void NoMoveNorJumpWithoutControl()
	{
		World.Reset(); World.Level();
		GameObject ice = Named("IceRobot");
		Host.Axis("Horizontal", -1);
		Host.Button("Jump", true);
		Key(KeyCode.UpArrow);
		Named("HUD").SendMessage("JumpTouchPadPressed");
		Named("HUD").SendMessage("LeftTouchPadPressed");
		Host.Run(1);
		Assert.Equal(new Vector3(-2, 1, 0), Pos(ice));
		Assert.False(Controller(ice).IsMoving());
	}

	[Fact]
	public void FallSpeedIsCapped()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot");
		At(fire, -40, 1);
		Host.Run(1);
		float y = Pos(fire).y;
		Host.Frame();
		// One second of falling reaches the cap of -10. A drop of 1/6 in one frame at that speed
		// means a frame advances 1/60 s.
		Assert.Equal(-10, Controller(fire).movement.verticalSpeed);
		Assert.Equal(-1 / 6f, Pos(fire).y - y, 3);
	}

	[Fact]
	public void GroundedOnAFloorNotBesideAWall()
	{
		World.Reset(); World.Level();
		GameObject ice = Named("IceRobot");
		Assert.True(Controller(ice).IsGrounded());
		Assert.Equal(CollisionFlags.Below, Controller(ice).movement.collisionFlags);
		Box("Wall", -10, 3, 1, 4, false);
		// Placed against the wall's side, the robot reports only Sides and is pushed out to -10.9,
		// 0.05 further than where it was placed.
		At(ice, -10.85f, 3);
		Host.Frame();
		Assert.False(Controller(ice).IsGrounded());
		Assert.Equal(CollisionFlags.Sides, Controller(ice).movement.collisionFlags);
		Assert.Equal(-10.9f, Pos(ice).x, 3);
	}

	[Fact]
	public void TabIgnoredBeforeTheSetupDelayEnds()
	{
		World.Reset();
		// The 2 here pairs with the Run(2) below: Tab does nothing before that time and switches
		// robots after it.
		World.Level("level_1_1", 2);
		Key(KeyCode.Tab);
		Assert.Equal("FireRobot", GlobalManager.curTarget.name);
		Host.Run(2);
		Key(KeyCode.Tab);
		Assert.Equal("IceRobot", GlobalManager.curTarget.name);
	}

	[Fact]
	public void ClickIgnoredWhileFollowedRobotMoves()
	{
		World.Reset(); World.Level();
		Host.Axis("Horizontal", 1);
		Host.Frame();
		// The FireRobot is moving this frame, so a click on the IceRobot is ignored and no switch
		// sound plays.
		Click(Named("IceRobot"));
		Assert.Equal("FireRobot", GlobalManager.curTarget.name);
		Assert.Null(Sound());
	}

	[Fact]
	public void ZoomClampedAt5And30()
	{
		World.Reset(); World.Level();
		CameraScrolling cam = World.Find<CameraScrolling>("FollowCamera");
		Wheel(-100);
		// The distance is clamped to 30 however far the wheel goes, and IncreseDistance cannot
		// pass it either; 5 is the lower bound.
		Assert.Equal(30, cam.distance);
		cam.SendMessage("IncreseDistance");
		Assert.Equal(30, cam.distance);
		Wheel(100);
		Assert.Equal(5, cam.distance);
		cam.SendMessage("DecreseDistance");
		Assert.Equal(5, cam.distance);
	}

	[Fact]
	public void CameraHeldInsideLevelBounds()
	{
		World.Reset(); World.Level();
		// At distance 20 the view is 17.32 to each side and 11.55 up and down; bounds x -15..35, y -5..20.
		GameObject fire = Named("FireRobot");
		At(fire, 29, 1);
		Host.Run(5);
		Assert.Equal(35 - 17.32f, CamX(), 2);
		Assert.Equal(-5 + 11.547f, Pos(Named("FollowCamera")).y, 2);
		At(fire, -14, 1);
		Host.Run(5);
		Assert.Equal(-15 + 17.32f, CamX(), 2);
	}

	[Fact]
	public void PushOnlyNonKinematicBodiesOnPushLayersNotMovingDown()
	{
		World.Reset(); World.Level();
		GameObject fire = Named("FireRobot");
		Rigidbody box = Box("Box", 2, 1, 1, 1, true).GetComponent<Rigidbody>();
		Host.Run(0.2f);
		// First case: a kinematic body is not pushed.
		box.isKinematic = true;
		Host.Axis("Horizontal", 1);
		Host.Run(1);
		Assert.Equal(0, box.velocity.x);
		box.isKinematic = false;
		box.gameObject.layer = 8;
		// Second case: the mask ~(1 << 8) has every bit set except layer 8's, so the box on layer
		// 8 is excluded.
		fire.GetComponent<PlatformerPushBodies>().pushLayers = ~(1 << 8);
		Host.Run(1);
		Assert.Equal(0, box.velocity.x);
		Host.Axis("Horizontal", 0);
		At(fire, 2, 3);
		// Third case: -1 allows every layer, but the robot stands on the box at height 2 and only
		// presses down into it. So there is still no push and no push sound.
		fire.GetComponent<PlatformerPushBodies>().pushLayers = -1;
		Host.Run(1);
		Assert.Equal(2, Pos(fire).y, 2);
		Assert.Equal(0, box.velocity.x);
		Assert.Null(Sound());
	}
}
