// The start: does the host's part and no more. It plays the game's scenes from the menu to a won level,
// giving the input a player would give and sending the messages the scenes' NGUI buttons would send.
// Everything the scripts log is printed as it happens; the lines starting with "host:" are the start's own.
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Scenes.Register();
		Host.Load("Menu");
		Host.Run(1);
		AudioSource music = GameObject.Find("SoundController").GetComponent<AudioSource>();
		Say("menu music " + music.clip.name + (music.isPlaying ? ", playing" : ", silent") + (music.loop ? ", looping" : ""));

		GameObject menu = GameObject.Find("GameMenuController");
		UISprite soundButton = GameObject.Find("SoundToggler").GetComponentInChildren<UISprite>();
		menu.SendMessage("ToggleSound");
		Say("sound toggled: music " + (music.isPlaying ? "playing" : "stopped") + ", button " + soundButton.spriteName);
		menu.SendMessage("ToggleSound");
		Say("sound toggled: music " + (music.isPlaying ? "playing" : "stopped") + ", button " + soundButton.spriteName);

		menu.SendMessage("InitBigLevelMenuData");
		menu.SendMessage("DoInitSmallLevelMenuData", 1);
		menu.SendMessage("SelectSmallLevel", GameObject.Find("SmallLevels").transform.Find("1").gameObject);
		menu.SendMessage("ShowProgressBar");
		Say("picked level " + GlobalManager.curBigLevel + "-" + GlobalManager.curSmallLevel);

		Host.Run(4.1f);
		Transform goal = GameObject.Find("Destination").transform;
		Say("level setup: " + Application.loadedLevelName + ", following " + GlobalManager.curTarget.name + ", " + GlobalManager.curLevelRobotsNum
			+ " robots, " + (goal.childCount / 2) + " destination lights");

		Walk(GlobalManager.curTarget, goal.position.x + 1);
		Host.Key(KeyCode.Tab, true);
		Host.Frame();
		Host.Key(KeyCode.Tab, false);
		Say("switched to " + GlobalManager.curTarget.name);
		Walk(GlobalManager.curTarget, goal.position.x - 1);

		GameObject winPanel = GameObject.Find("HUD").GetComponent<InputController>().uiPanels[0];
		for (int i = 0; i < 120 && !winPanel.activeSelf; i++) Host.Frame();
		if (!winPanel.activeSelf) {
			Say("no win");
			return 1;
		}
		Say("win panel shown, time scale " + Time.timeScale);

		Host.Key(KeyCode.N, true);
		string wonLevel = Application.loadedLevelName;
		for (int i = 0; i < 120 && Application.loadedLevelName == wonLevel; i++) Host.Frame();
		Host.Key(KeyCode.N, false);
		Say("scene " + Application.loadedLevelName + " built");
		Host.Run(1);

		GlobalManager.isLoadAdvanceLevel = false;
		Say("reached level " + GlobalManager.curBigLevel + "-" + GlobalManager.curSmallLevel + ", saved score of 1-1: "
			+ ScoreManager.GetLevelScore(1, 1) + ", level 1-1 unlocked: " + !ScoreManager.IsLevelLocked(1, 1));
		return 0;
	}

	/// <summary>Holds the arrow that way until the robot passes x, as a player would, for at most 6 s.</summary>
	static void Walk(Transform robot, float x)
	{
		Host.Axis("Horizontal", 1);
		for (int i = 0; i < 360 && robot.position.x < x; i++) Host.Frame();
		Host.Axis("Horizontal", 0);
		Host.Run(0.5f);
		int lightsOn = 0;
		foreach (Transform light in GameObject.Find("Destination").transform)
			if (light.name.StartsWith("DestLightOn") && light.gameObject.activeSelf) lightsOn++;
		Say(robot.name + " walked to x " + robot.position.x.ToString("F1") + ", destination lights on: " + lightsOn);
	}

	static void Say(string line)
	{
		Console.WriteLine("host: " + line);
	}
}
