/*
 * Checks device detection from screen size, camera sizing, the saved full-screen setting, pausing
 * of game time and two components that log class names. Load registers a scene built by a
 * callback, loads it and runs one frame, so components added in the callback have started before
 * any assertion. Cam and FullScreenButtons capture the objects they build through variables
 * assigned inside that callback, which therefore must run during Load.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	static void Load(Action build)
	{
		Host.Scene("platform", build);
		Host.Load("platform");
		Host.Frame();
	}

	static float Cam(bool adjust)
	{
		Camera c = null;
		Load(() => {
			c = Scenes.Obj("Cam").AddComponent<Camera>();
			c.orthographicSize = 10;
			if (adjust) c.gameObject.AddComponent<CameraRatioAjust>().enable = true;
			else c.gameObject.AddComponent<GUICameraResize>();
		});
		return c.orthographicSize;
	}

	static GameObject FullScreenButtons(bool portable)
	{
		// isPortable is global, so it is put back in the finally block even if loading throws,
		// leaving later tests unaffected.
		bool was = GlobalManager.isPortable;
		GlobalManager.isPortable = portable;
		GameObject holder = null;
		try {
			Load(() => {
				holder = Scenes.Obj("Holder");
				holder.AddComponent<ForPCAndMac>().pcAndMacBtnPrefab = Host.Prefab(Scenes.Obj("PCAndMacBtn"));
				holder.GetComponent<ForPCAndMac>().pcAndMacBtnPrefab.AddComponent<PCAndMacFoo>();
			});
		} finally { GlobalManager.isPortable = was; }
		return holder;
	}

	[Fact]
	public void P1_DeviceAndCamerasBySize()
	{
		World.Reset();
		Host.Screen(1920, 1080);
		Host.Load("Menu");
		Assert.Equal("iPad", GlobalManager.DetectDevice());
		GlobalManager.ShowDeviceInfo();
		Assert.Contains("ipad", Host.Log);
		Assert.Equal(384, World.Find<Camera>("UICamera").orthographicSize);
		Assert.Equal(7.5f, Cam(true), 4);
	}

	[Fact]
	public void DeviceAndCameraSizesFollowScreenRatio()
	{
		World.Reset();
		int[][] sizes = { new[] { 960, 640 }, new[] { 640, 960 }, new[] { 1136, 640 }, new[] { 1024, 768 }, new[] { 1000, 667 } };
		string[] logs = { "iphone 4 and before", "iphone 4 and before", "iphone 5", "ipad", "ipad" };
		for (int i = 0; i < sizes.Length; i++) {
			Host.Screen(sizes[i][0], sizes[i][1]);
			// The first three sizes count as iPhone, including the portrait 640x960. 1000x667 has
			// a ratio just under 1.5 and counts as iPad, while 960x640 at exactly 1.5 does not.
			Assert.Equal(i < 3 ? "iPhone" : "iPad", GlobalManager.DetectDevice());
			GlobalManager.ShowDeviceInfo();
			Assert.Equal(logs[i], Host.Log[Host.Log.Count - 1]);
		}
		// The screen is still 1000x667 from the loop here, yet the resize gives 320 as at 960x640,
		// while 1024x768 gives 384.
		Assert.Equal(320, Cam(false));
		Host.Screen(960, 640);
		Assert.Equal(320, Cam(false));
		Assert.Equal(80f / 9, Cam(true), 4);
		Host.Screen(1024, 768);
		Assert.Equal(384, Cam(false));
		// Without enable set, CameraRatioAjust leaves Unity's default orthographic size of 5.
		Load(() => Scenes.Obj("C").AddComponent<Camera>().gameObject.AddComponent<CameraRatioAjust>());
		Assert.Equal(5, World.Find<Camera>("C").orthographicSize);
	}

	[Fact]
	public void P2_FullScreenButtonOffPortable()
	{
		World.Reset();
		// A saved 1 means full screen, and it is applied when the buttons load.
		PlayerPrefs.SetInt(GlobalManager.isFullScreenKey, 1);
		GameObject btn = FullScreenButtons(false).transform.Find("PCAndMacBtn(Clone)").gameObject;
		Host.Frame();
		Assert.True(Screen.fullScreen);
		btn.SendMessage("Toggle");
		Host.Frame();
		Assert.False(Screen.fullScreen);
		// The default of 1 makes sure the 0 was actually written by Toggle.
		Assert.Equal(0, PlayerPrefs.GetInt(GlobalManager.isFullScreenKey, 1));
		btn.SendMessage("QuitGame");
		Assert.Contains("Application.Quit", Host.Log);
	}

	[Fact]
	public void FullScreenOnlyOffThePortablePlayer()
	{
		World.Reset();
		// On the portable player no button is spawned under the holder.
		Assert.Equal(0, FullScreenButtons(true).transform.childCount);
		bool was = GlobalManager.isPortable;
		try {
			GlobalManager.isPortable = true;
			GlobalManager.SetFullScreen(true);
			Assert.False(Screen.fullScreen);
			// The default of -1 shows that nothing was saved while portable.
			Assert.Equal(-1, PlayerPrefs.GetInt(GlobalManager.isFullScreenKey, -1));
			GlobalManager.isPortable = false;
			GlobalManager.SetFullScreen(true);
			Assert.True(Screen.fullScreen);
			Assert.Equal(1, PlayerPrefs.GetInt(GlobalManager.isFullScreenKey));
			GlobalManager.SetFullScreen(false);
			Assert.False(Screen.fullScreen);
			Assert.Equal(0, PlayerPrefs.GetInt(GlobalManager.isFullScreenKey));
		} finally { GlobalManager.isPortable = was; }
	}

	[Fact]
	public void P3_PauseAndResumeGameTime()
	{
		World.Reset();
		GlobalManager.PauseGameTime();
		Assert.Equal(0, Time.timeScale);
		Assert.True(GlobalManager.gameTimePaused);
		GlobalManager.ResumeGameTime();
		Assert.Equal(1, Time.timeScale);
		Assert.False(GlobalManager.gameTimePaused);
	}

	[Fact]
	public void P4_TestAndT2LogTheirClasses()
	{
		World.Reset();
		TextWriter was = Console.Out;
		StringWriter output = new StringWriter();
		// T2 writes to the console, so its output is captured here and the original writer
		// restored in finally.
		Console.SetOut(output);
		try {
			Load(() => Scenes.Obj("T2").AddComponent<T2>());
		} finally { Console.SetOut(was); }
		Assert.Equal("Class1" + Environment.NewLine + "Class2" + Environment.NewLine, output.ToString());
		Load(() => Scenes.Obj("Test").AddComponent<Test>());
		Assert.Equal(90, GameObject.Find("Test").transform.eulerAngles.y, 3);
		// Test reports the same class names through Host.Log as its last two entries.
		Assert.Equal(new[] { "Class1", "Class2" }, Host.Log.GetRange(Host.Log.Count - 2, 2));
	}
}
