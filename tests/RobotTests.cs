using UnityEngine;
using Xunit;

public class RobotTests
{
	static GameObject G(string n) { return GameObject.Find(n); }
	static Controller2D C(GameObject g) { return g.GetComponent<Controller2D>(); }
	static Animation A(GameObject g) { return g.GetComponent<Animation>(); }
	static string Sound() { AudioClip c = G("SoundController").GetComponent<AudioSource>().lastPlayed; return c ? c.name : null; }
	static Vector3 P(GameObject g) { return g.transform.position; }
	static void At(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y, 0); }
	static void Key(KeyCode k) { Host.Key(k, true); Host.Frame(); Host.Key(k, false); Host.Frame(); }
	static void Click(GameObject g)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(P(g));
		Host.Mouse(new Vector3(v.x * Screen.width, v.y * Screen.height, 0), true);
		Host.Frame();
		Host.Mouse(Vector3.zero, false);
	}
	static GameObject Box(string name, float x, float y, float w, float h, bool body)
	{
		GameObject g = Scenes.Solid<BoxCollider>(name, null, x, y, w, h).gameObject;
		if (body) g.AddComponent<Rigidbody>();
		return g;
	}
	static void Wheel(float v) { Host.Axis("Mouse ScrollWheel", v); Host.Frame(); Host.Axis("Mouse ScrollWheel", 0); }
	static float CamX() { return P(G("FollowCamera")).x; }

	[Fact]
	public void R1_PadAndAxisWalkTheControlledRobotAndTurnIt()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot");
		for (int i = 0; i < 30; i++) { G("HUD").SendMessage("RightTouchPadPressed"); Host.Frame(); }
		Assert.True(P(fire).x > 0.5f);
		Assert.Equal(90, fire.transform.eulerAngles.y, 0);
		Host.Axis("Horizontal", -1);
		Host.Run(1);
		Assert.True(P(fire).x < 0);
		Assert.Equal(270, fire.transform.eulerAngles.y, 0);
		Assert.Equal(new Vector3(-2, 1, 0), P(G("IceRobot")));
		Assert.True(C(fire).IsGrounded());
	}

	[Fact]
	public void R1_ConveyorBeltShiftsTheRobotOnItItsWay()
	{
		World.Reset(); World.Level();
		GameObject belt = Box("ConveyorBelt", -10, 3, 4, 1, false), ice = G("IceRobot");
		GameObject trigger = Scenes.Obj("Trigger", belt, -10, 3);
		BoxCollider t = trigger.AddComponent<BoxCollider>();
		t.isTrigger = true;
		t.size = new Vector3(1, 1.2f, 1);
		trigger.AddComponent<ConveyorBelt>().isRightDirection = false;
		At(ice, -10, 4);
		Host.Run(1);
		Assert.Equal(-10.6f, P(ice).x, 2);
		Assert.Equal(4, P(ice).y, 2);
	}

	[Fact]
	public void R2_JumpPadJumpsRisesFallsAndLands()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot");
		G("HUD").SendMessage("JumpTouchPadPressed");
		Host.Frame();
		Assert.True(C(fire).IsJumping());
		Assert.True(A(fire).IsPlaying("jump"));
		Assert.Equal("sound22", Sound());
		float top = 0;
		int frames = 0;
		while (!C(fire).IsGrounded() && frames++ < 120) { Host.Frame(); top = Mathf.Max(top, P(fire).y); }
		Assert.InRange(top, 1.9f, 2.1f);
		Assert.Equal(1, P(fire).y, 2);
		Assert.False(C(fire).IsJumping());
		Assert.True(A(fire).IsPlaying("jumpFall"));
	}

	[Fact]
	public void NoJumpWhileFallingOffALedge()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot");
		At(fire, -40, 1);
		Host.Run(0.3f);
		G("HUD").SendMessage("JumpTouchPadPressed");
		Host.Frame();
		Assert.False(C(fire).IsJumping());
		Assert.True(C(fire).movement.verticalSpeed < 0);
	}

	[Fact]
	public void R3_AnimationFollowsMovementDeathAndLostCamera()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot"), ice = G("IceRobot");
		Host.Axis("Horizontal", 1);
		Host.Frame();
		Assert.True(A(fire).IsPlaying("walk"));
		Host.Axis("Horizontal", 0);
		Host.Frame();
		Assert.True(A(fire).IsPlaying("idle"));
		Key(KeyCode.Tab);
		bool leisure = false;
		for (int i = 0; i < 250; i++) {
			Host.Frame();
			foreach (string a in new[] { "action01", "action02", "action03" }) leisure |= A(fire).IsPlaying(a) && i >= 235;
		}
		Assert.True(leisure);
		ice.SendMessage("DidDead");
		Assert.True(A(ice).IsPlaying("death"));
		Assert.Equal("sound13", Sound());
		ice.SendMessage("DidDeadInDeathArea");
		Assert.Equal("sound13", Sound());
		fire.SendMessage("DidDeadKillByBuzzer");
		Assert.True(GlobalManager.isGameOver);
		Host.Run(1.1f);
		Assert.True(G("HUD").transform.Find("MenuGameOver").gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void R4_CameraFollowsTargetAndZooms()
	{
		World.Reset(); World.Level();
		CameraScrolling cam = World.Find<CameraScrolling>("FollowCamera");
		Wheel(14);
		Assert.Equal(6, cam.distance);
		At(G("FireRobot"), 10, 1);
		Host.Run(5);
		Assert.True((P(G("FollowCamera")) - new Vector3(10, 3, -6)).magnitude < 0.01f);
		cam.SendMessage("IncreseDistance");
		Assert.Equal(7, cam.distance);
		cam.SendMessage("DecreseDistance");
		Host.Key(KeyCode.K, true);
		Host.Run(0.5f);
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
		GameObject fire = G("FireRobot"), ice = G("IceRobot");
		Key(KeyCode.Tab);
		Assert.Same(ice.transform, GlobalManager.curTarget);
		Assert.True(C(ice).canControl);
		Assert.False(C(fire).canControl);
		Assert.Equal(P(ice) + new Vector3(0, 3, 0), P(G("Arrow")));
		Click(fire);
		Assert.Same(fire.transform, GlobalManager.curTarget);
		Assert.True(C(fire).canControl);
		Assert.False(C(ice).canControl);
		Assert.Equal("sound23", Sound());
		G("FollowCamera").SendMessage("SetTargetByName", "IceRobot");
		Assert.Same(ice.transform, RelationManager<CameraScrolling>.GetInstance().GetTarget());
	}

	[Fact]
	public void R6_WalkingIntoABodyPushesIt()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot");
		// ControllerAnimation's walk would replace "Push" in the same frame (CrossFade is Play here).
		fire.GetComponent<ControllerAnimation>().enabled = false;
		Rigidbody box = Box("Box", 2, 1, 1, 1, true).GetComponent<Rigidbody>();
		Host.Axis("Horizontal", 1);
		Host.Run(1);
		Assert.InRange(box.velocity.x, 0.6f, 0.7f);
		Assert.True(P(box.gameObject).x > 2.1f);
		Assert.True(A(fire).IsPlaying("Push"));
		Assert.Equal("sound15", Sound());
	}

	[Fact]
	public void R7_DeathRespawnsAtSpawnPoint()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot");
		At(fire, -40, 1);
		Host.Run(0.5f);
		GlobalManager.isGameOver = true;
		fire.SendMessage("OnDeath");
		Assert.False(GlobalManager.isGameOver);
		Assert.Equal(new Vector3(0, 1, 0), P(fire));
		Assert.Equal(0, C(fire).movement.verticalSpeed);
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
		for (int i = 0; i < 50; i++) { road.transform.position += new Vector3(0.02f, 0, 0); Host.Frame(); }
		Assert.Equal(-9, P(crate).x, 3);
		Assert.Equal(4, P(crate).y, 2);
		crate.GetComponent<Rigidbody>().velocity = new Vector3(0, 5, 0);
		Host.Run(0.2f);
		Assert.Null(crate.transform.parent);
	}

	[Fact]
	public void NoMoveNorJumpWithoutControl()
	{
		World.Reset(); World.Level();
		GameObject ice = G("IceRobot");
		Host.Axis("Horizontal", -1);
		Host.Button("Jump", true);
		Key(KeyCode.UpArrow);
		G("HUD").SendMessage("JumpTouchPadPressed");
		G("HUD").SendMessage("LeftTouchPadPressed");
		Host.Run(1);
		Assert.Equal(new Vector3(-2, 1, 0), P(ice));
		Assert.False(C(ice).IsMoving());
	}

	[Fact]
	public void FallSpeedIsCapped()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot");
		At(fire, -40, 1);
		Host.Run(1);
		float y = P(fire).y;
		Host.Frame();
		Assert.Equal(-10, C(fire).movement.verticalSpeed);
		Assert.Equal(-1 / 6f, P(fire).y - y, 3);
	}

	[Fact]
	public void GroundedOnAFloorNotBesideAWall()
	{
		World.Reset(); World.Level();
		GameObject ice = G("IceRobot");
		Assert.True(C(ice).IsGrounded());
		Assert.Equal(CollisionFlags.Below, C(ice).movement.collisionFlags);
		Box("Wall", -10, 3, 1, 4, false);
		At(ice, -10.85f, 3);
		Host.Frame();
		Assert.False(C(ice).IsGrounded());
		Assert.Equal(CollisionFlags.Sides, C(ice).movement.collisionFlags);
		Assert.Equal(-10.9f, P(ice).x, 3);
	}

	[Fact]
	public void TabIgnoredBeforeTheSetupDelayEnds()
	{
		World.Reset();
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
		Click(G("IceRobot"));
		Assert.Equal("FireRobot", GlobalManager.curTarget.name);
		Assert.Null(Sound());
	}

	[Fact]
	public void ZoomClampedAt5And30()
	{
		World.Reset(); World.Level();
		CameraScrolling cam = World.Find<CameraScrolling>("FollowCamera");
		Wheel(-100);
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
		GameObject fire = G("FireRobot");
		At(fire, 29, 1);
		Host.Run(5);
		Assert.Equal(35 - 17.32f, CamX(), 2);
		Assert.Equal(-5 + 11.547f, P(G("FollowCamera")).y, 2);
		At(fire, -14, 1);
		Host.Run(5);
		Assert.Equal(-15 + 17.32f, CamX(), 2);
	}

	[Fact]
	public void PushOnlyNonKinematicBodiesOnPushLayersNotMovingDown()
	{
		World.Reset(); World.Level();
		GameObject fire = G("FireRobot");
		Rigidbody box = Box("Box", 2, 1, 1, 1, true).GetComponent<Rigidbody>();
		Host.Run(0.2f);
		box.isKinematic = true;
		Host.Axis("Horizontal", 1);
		Host.Run(1);
		Assert.Equal(0, box.velocity.x);
		box.isKinematic = false;
		box.gameObject.layer = 8;
		fire.GetComponent<PlatformerPushBodies>().pushLayers = ~(1 << 8);
		Host.Run(1);
		Assert.Equal(0, box.velocity.x);
		Host.Axis("Horizontal", 0);
		At(fire, 2, 3);
		fire.GetComponent<PlatformerPushBodies>().pushLayers = -1;
		Host.Run(1);
		Assert.Equal(2, P(fire).y, 2);
		Assert.Equal(0, box.velocity.x);
		Assert.Null(Sound());
	}
}
