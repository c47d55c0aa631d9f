// The scenes' objects, built in code in place of Unity's scene files (which are not written): the menu
// and the levels, with the fields the scene files would set. Art (clips, sounds, textures) is blank.
using System;
using UnityEngine;

/// <summary>
/// Every scene is a callback registered with Host that builds its objects from nothing, and each
/// helper below goes through Obj, so each object is placed by world position.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Body adds one empty AnimationClip per name, and both the clip's name and its key in the
	/// Animation are that name.
	/// </summary>
	public static readonly string[] RobotClips = { "idle", "walk", "run", "jump", "jumpStay", "jumpFall", "attack", "magic", "death",
		"action01", "action02", "action03", "fly", "flyquDownStay", "flyLeftRight" };

	/// <summary>Registers "Menu", "Loading" and every level_B_S and level_adv_B_S with the host.</summary>
	public static void Register()
	{
		Host.Scene("Menu", () => Menu());
		Host.Scene("Loading", () => Obj("Loading").AddComponent<Loading>());
		for (int b = 1; b <= 6; b++) {
			for (int s = 1; s <= 9; s++) {
				// The lambdas run later, when a scene loads, so they need per-iteration copies:
				// capturing b and s themselves would leave every level reading the values the
				// loops end on (7 and 10).
				int big = b, small = s;
				Host.Scene("level_" + b + "_" + s, () => Level(big, small));
				// The advanced name builds the same level as the plain one, so the 6 × 9 pairs
				// give 108 level scenes that differ only in their two numbers.
				Host.Scene("level_adv_" + b + "_" + s, () => Level(big, small));
			}
		}
	}

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, and position is the world position, so x and y
		// place the object in the world wherever its parent is.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	public static GameObject Hidden(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		// The object is inactive from the start, and children added to it later stay inactive in
		// the hierarchy until it is switched on.
		go.SetActive(false);
		return go;
	}

	public static T Label<T>(string name, GameObject parent) where T : Component
	{
		// Despite the name, any component type goes on a new child called name.
		return Obj(name, parent).AddComponent<T>();
	}

	public static AudioClip[] Clips(string prefix, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		// Names run from prefix0 to prefix(count−1): Clips("sound", 26) gives sound0 to sound25,
		// and a count of 0 gives an empty array.
		for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = prefix + i };
		return clips;
	}

	/// <summary>The sound player every scene holds: gameSounds 0..25, two game tunes, a BGM player.</summary>
	public static SoundController Sound()
	{
		GameObject go = Obj("SoundController");
		// Program reads the menu music with GetComponent<AudioSource> on this object, so it gets
		// this source and not the BGM child's.
		go.AddComponent<AudioSource>();
		SoundController sound = go.AddComponent<SoundController>();
		sound.gameSounds = Clips("sound", 26);
		sound.gameBGM = Clips("bgm", 2);
		sound.bgmAudio = Obj("BGM", go).AddComponent<AudioSource>();
		return sound;
	}

	public static void Menu()
	{
		Obj("KMDontDestroy").AddComponent<KMDontDestroy>();
		Sound();
		Obj("MigrateUnlockData").AddComponent<MigrateUnlockData>();
		Obj("UICamera").AddComponent<Camera>().orthographic = true;
		GameObject.Find("UICamera").AddComponent<GUICameraResize>();

		GameObject toggler = Obj("SoundToggler");
		UIToggleButton toggle = toggler.AddComponent<UIToggleButton>();
		// Program finds this sprite with GetComponentInChildren on SoundToggler and prints its
		// spriteName after each ToggleSound; it starts as the on sprite.
		toggle.child = Obj("Sprite", toggler).AddComponent<UISprite>();
		toggle.child.spriteName = "sound_on";
		toggle.saveName = "SoundToggler";
		toggle.spriteOn = "sound_on";
		toggle.spriteOff = "sound_off";

		GameMenuController menu = Obj("GameMenuController").AddComponent<GameMenuController>();
		menu.soundToggler = toggler;
		menu.clickSound = menu.gameObject.AddComponent<AudioSource>();
		menu.loadingPanel = Hidden("LoadingPanel");
		menu.loadingPanel.AddComponent<GameLoader>();
		menu.advLevelHelp = Hidden("AdvLevelHelp");
		GameObject bigLevels = Obj("BigLevels");
		menu.bigLevelItems = new GameObject[4];
		for (int i = 0; i < 4; i++) menu.bigLevelItems[i] = Hidden("BigLevel" + (i + 1), bigLevels);
		GameObject smallLevels = Obj("SmallLevels");
		menu.smallLevels = new GameObject[9];
		for (int i = 0; i < 9; i++) {
			// Small levels start active and are named 1 to 9, each with three star children;
			// Program picks level 1 by transform.Find("1") under SmallLevels.
			GameObject item = menu.smallLevels[i] = Obj("" + (i + 1), smallLevels);
			GameObject stars = Obj("LevelStartScores", item);
			for (int s = 1; s <= 3; s++) Obj("" + s, stars);
		}
		GameObject advLevels = Obj("AdvanceLevels");
		menu.advanceLevels = new GameObject[6];
		// These six are hidden, unlike the small levels.
		for (int i = 0; i < 6; i++) menu.advanceLevels[i] = Hidden("" + (i + 1), advLevels);

		GameObject store = Obj("IAPController");
		MenuCtrl menuCtrl = store.AddComponent<MenuCtrl>();
		menuCtrl.iapPanels = new GameObject[6];
		string[] panels = { "MenuIAPFailed", "MenuIAPSucceed", "MenuIAPConnecting", "MenuIAPRestoreSucceed", "MenuIAPRestoreFailed", "MenuIAPBuy" };
		// A panel's position in this array is the index MenuCtrl.BringInIAP takes, so reordering
		// the names changes which panel each index shows.
		for (int i = 0; i < panels.Length; i++) menuCtrl.iapPanels[i] = Hidden(panels[i], store);
		store.AddComponent<IAPController>().menuCtrl = menuCtrl;
		IAPItemsRequest basic = Obj("UnlockBasicItem", store).AddComponent<IAPItemsRequest>();
		// Both request items point at the store object, which holds IAPController and MenuCtrl
		// together.
		basic.iapController = store;
		basic.iapItemType = IAPItemType.IAP_PROD_UnlockBasic;
		IAPItemsRequest advance = Obj("UnlockAdvanceItem", store).AddComponent<IAPItemsRequest>();
		advance.iapController = store;
		advance.iapItemType = IAPItemType.IAP_PROD_UnlockAdvance;

		menuCtrl.pushPanel = Hidden("MenuNotificationPush");
		KMPushManager push = Obj("KMPushManager").AddComponent<KMPushManager>();
		push.pushPanelManager = menuCtrl;
		push.KMPushControllerObj = push.gameObject;
		// The icon and the message sit under the hidden push panel, so they stay inactive in the
		// hierarchy until that panel is shown.
		push.appIcon = Obj("AppIcon", menuCtrl.pushPanel);
		UISprite icon = push.appIcon.AddComponent<UISprite>();
		icon.atlas = Obj("PushAtlas").AddComponent<UIAtlas>();
		icon.atlas.spriteMaterial = new Material();
		push.appMessage = Obj("AppMessage", menuCtrl.pushPanel);
		push.appMessage.AddComponent<UILabel>();
	}

	/// <summary>A robot's body, tagged Player on layer 10, with the clips its animation scripts play.</summary>
	public static GameObject Body(string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		go.tag = "Player";
		go.layer = 10;
		CharacterController body = go.AddComponent<CharacterController>();
		body.height = 1;
		body.radius = 0.4f;
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in RobotClips) animation.AddClip(new AnimationClip { name = clip }, clip);
		go.AddComponent<AudioSource>();
		return go;
	}

	/// <summary>A walking robot.</summary>
	public static GameObject Robot(string name, GameObject parent, float x, float y)
	{
		GameObject go = Body(name, parent, x, y);
		// The spawn point is its own root object at the robot's start, not a child, so it stays
		// put while the robot moves.
		go.AddComponent<Controller2D>().spawnPoint = Obj(name + "Spawn", null, x, y).transform;
		go.AddComponent<ControllerAnimation>();
		go.AddComponent<PlatformerPushBodies>();
		go.AddComponent<ShieldPower>();
		return go;
	}

	public static T Solid<T>(string name, GameObject parent, float x, float y, float width, float height) where T : Collider
	{
		GameObject go = Obj(name, parent, x, y);
		// Width and height become the scale and depth is fixed at 2; the collider added after it
		// is scaled along with the object.
		go.transform.localScale = new Vector3(width, height, 2);
		go.AddComponent<Renderer>();
		return go.AddComponent<T>();
	}

	/// <summary>A level: the level's managers, HUD, camera, two robots on a floor and the destination.</summary>
	public static void Level(int bigLevel, int smallLevel)
	{
		Sound();
		GameLoader loader = Obj("GameLoader").AddComponent<GameLoader>();
		loader.loadingPanel = Hidden("GameLoadingPanel");
		Obj("GameCtrl").AddComponent<GameCtrl>().gamePrafab_uni = Host.Prefab(Obj("GamePrefab_uni"));

		GameObject hud = Obj("HUD");
		InputController input = hud.AddComponent<InputController>();
		string[] panels = { "MenuWin", "MenuPause", "MenuHelp", "MenuSectionEnd", "MenuGameOver" };
		input.uiPanels = new GameObject[panels.Length];
		// These panels are made active here, unlike the menu's panels; Program reads index 0,
		// MenuWin, as the win panel.
		for (int i = 0; i < panels.Length; i++) input.uiPanels[i] = Obj(panels[i], hud);
		// Index 3, MenuSectionEnd, and the unlock panel get the same three children.
		UnlockChildren(input.uiPanels[3]);
		input.unlockPanel = Obj("UnlockPanel", hud);
		UnlockChildren(input.unlockPanel);
		input.starsToggler = new GameObject[4];
		for (int i = 0; i < 4; i++) input.starsToggler[i] = Obj("Stars" + i, hud);
		input.levelInfos = new[] { Label<UILabel>("LevelInfo", hud) };
		input.levelInfo = input.levelInfos[0].gameObject;
		input.skillNums = new[] { Label<UILabel>("IceNum", hud) };
		// The HUD and the loader share one loading panel object.
		input.loadingPanel = loader.loadingPanel;

		GameObject follow = Obj("FollowCamera", null, 0, 3);
		follow.tag = "MainCamera";
		// This replaces the (0, 3, 0) that Obj set, moving the camera 15 units back along −z; the
		// MainCamera tag is what Unity's Camera.main looks up.
		follow.transform.position = new Vector3(0, 3, -15);
		follow.AddComponent<Camera>();
		follow.AddComponent<CameraScrolling>();
		CameraFocus focus = follow.AddComponent<CameraFocus>();
		focus.selectedArrow = Obj("Arrow");
		focus.indicator = Obj("Indicator");

		GameObject robots = Obj("Robots");
		GameObject fireRobot = Robot("FireRobot", robots, 0, 1);
		FireBall fire = fireRobot.AddComponent<FireBall>();
		fire.effectTransform = fireRobot.transform;
		fire.effectPrefab = Host.Prefab(FireEffect());
		GameObject iceRobot = Robot("IceRobot", robots, -2, 1);
		Ice ice = iceRobot.AddComponent<Ice>();
		ice.effectTransform = iceRobot.transform;
		ice.effectPrefab = Host.Prefab(Solid<BoxCollider>("IceBlock", null, 0, 0, 1, 1).gameObject);
		// The IceBlockEffect goes on the object that Host.Prefab returned, the one stored as
		// effectPrefab.
		ice.effectPrefab.AddComponent<IceBlockEffect>();

		GameObject icons = Obj("RobotIcons");
		GameObject skills = Obj("SkillIcons");
		foreach (string name in new[] { "FireRobot", "IceRobot", "FlyRobot" }) {
			// childCount is read before Obj attaches the new child, so the robot icons land at x
			// 0, 2 and 4, while the skill icons all stay at the origin.
			Obj(name, icons, icons.transform.childCount * 2, 0);
			Obj(name, skills);
		}

		GameObject goal = Obj("Destination", null, 8, 1.5f);
		Destination destination = goal.AddComponent<Destination>();
		destination.destLightOff = Host.Prefab(Obj("DestLightOff"));
		destination.destLightOn = Host.Prefab(Obj("DestLightOn"));
		BoxCollider goalTrigger = goal.AddComponent<BoxCollider>();
		goalTrigger.isTrigger = true;
		// The trigger spans x 6 to 10 and y 0.5 to 2.5 around (8, 1.5); Program walks the robots
		// to x 9 and then x 7, both inside it.
		goalTrigger.size = new Vector3(4, 2, 2);
		Obj("Star", null, 4, 1);

		Obj("EffectObjectsHolder");
		GameObject root = Obj("level_root");
		// The bounds run from x −15 to 35 and from y −5 to 20.
		root.AddComponent<LevelAttributes>().bounds = new Rect(-15, -5, 50, 25);
		// The floor is a 50 by 1 box centred at x 5 under level_root.
		Solid<BoxCollider>("obj_road", root, 5, 0, 50, 1);
	}

	static void UnlockChildren(GameObject panel)
	{
		Obj("ScoreInfo", panel).AddComponent<UILabel>();
		Obj("NextSection", panel);
		Obj("ExpertLevels", panel);
	}

	/// <summary>The fire robot's effect: a circle that shrinks away and, beside it (not under the shrinking
	/// circle), a fireball (layer 9) that the circle launches sideways.</summary>
	public static GameObject FireEffect()
	{
		GameObject go = Obj("FireCircle");
		GameObject ring = Obj("Circle", go);
		ring.AddComponent<Renderer>();
		FireCircle circle = ring.AddComponent<FireCircle>();
		circle.delayTime = 0.2f;
		circle.stayTime = 0.3f;
		circle.spark1 = Obj("Spark1", ring);
		circle.rushFireBall = Obj("RushFireBall", go);
		GameObject ball = Obj("FireBall", circle.rushFireBall);
		ball.layer = 9;
		ball.AddComponent<SphereCollider>().isTrigger = true;
		// A kinematic Rigidbody lets the trigger sphere report contacts while it is moved by code
		// rather than by physics.
		ball.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}
}
