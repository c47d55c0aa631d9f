/*
 * Exercises each robot skill end to end through a simulated host. Each test resets the world and
 * loads a level, which can take a callback that places extra objects under "Robots". It then
 * drives input through key and axis presses, advances time with Host.Run or Host.Frame, and checks
 * positions, sounds, HUD labels and whether the robot can be controlled. The helpers find objects
 * by name and build trigger boxes and prefabs for the claw, flyer, shield, laser and treasure
 * setups. World.Reset has to come before Level, because game statics and registered scenes are
 * shared, and tests run one at a time.
 */
using System;
using UnityEngine;
using Xunit;

public class SkillTests
{
	internal static GameObject Named(string n) { return GameObject.Find(n); }
	internal static Controller2D Controller(GameObject g) { return g.GetComponent<Controller2D>(); }
	/// <summary>
	/// Returns the name of the clip last played by the SoundController's AudioSource, so tests can
	/// tell which skill sound fired or which refusal sound fired.
	/// </summary>
	internal static string Sound() { return Named("SoundController").GetComponent<AudioSource>().lastPlayed.name; }
	/// <summary>
	/// Holds Return for exactly one frame, so the skill sees a single press and then a release.
	/// </summary>
	internal static void Fire() { Host.Key(KeyCode.Return, true); Host.Frame(); Host.Key(KeyCode.Return, false); }
	/// <summary>
	/// Pushes the horizontal axis for s seconds, then lets go and runs one more second so the robot
	/// settles. The sign of dir sets the facing: Walk(1) leaves the robot facing right.
	/// </summary>
	internal static void Walk(float dir, float s = 0.3f) { Host.Axis("Horizontal", dir); Host.Run(s); Host.Axis("Horizontal", 0); Host.Run(1); }
	/// <summary>
	/// Switches the controlled robot by sending SetTargetByName to the main camera.
	/// </summary>
	static void Select(string n) { Camera.main.SendMessage("SetTargetByName", n); }

	/// <summary>
	/// Registers scene "t", built from Scenes.Level(1, 1), and hands the "Robots" object to add
	/// before World.Level loads the scene and plays its default 4 seconds.
	/// </summary>
	internal static void Level(Action<GameObject> add = null)
	{
		Host.Scene("t", () => { Scenes.Level(1, 1); if (add != null) add(Named("Robots")); });
		World.Level("t");
	}

	internal static GameObject Box(string n, float x, float y, float w = 1, float h = 1, bool trigger = false)
	{
		BoxCollider b = Scenes.Solid<BoxCollider>(n, null, x, y, w, h);
		b.isTrigger = trigger;
		return b.gameObject;
	}

	/// <summary>
	/// After facing right, the fire circle appears 0.5 behind the robot and the effect direction is
	/// -1. The robot stays frozen at 1.1 s and can move again by 1.3 s.
	/// </summary>
	[Fact]
	public void S1_FireBallBehindFacingFreezes()
	{
		World.Reset();
		Level();
		GameObject r = Named("FireRobot");
		Walk(1);
		float x = r.transform.position.x;
		Fire();
		Assert.Equal(x - 0.5f, Named("FireCircle(Clone)").transform.position.x, 2);
		Assert.Equal(-1, GlobalManager.curEffectDirection);
		Assert.True(r.GetComponent<Animation>().IsPlaying("attack"));
		Assert.Equal("sound7", Sound());
		Host.Run(1.1f);
		Assert.False(Controller(r).canControl);
		Host.Run(0.2f);
		Assert.True(Controller(r).canControl);
	}

	/// <summary>
	/// Facing left, the ice block appears 1.3 ahead and 0.8 up. The counter drops to 4 after one
	/// block. The robot is frozen at 0.7 s and free by 0.9 s. By 1.1 s the block has grown to scale
	/// (3, 1, 6).
	/// </summary>
	[Fact]
	public void S2_IceBlockAheadCountedAndScaled()
	{
		World.Reset();
		Level();
		GameObject r = Named("IceRobot");
		Select("IceRobot");
		Walk(-1);
		Vector3 p = r.transform.position;
		Fire();
		Transform b = Named("EffectObjectsHolder").transform.GetChild(0);
		Assert.Equal(p.x - 1.3f, b.position.x, 2);
		Assert.Equal(p.y + 0.8f, b.position.y, 2);
		Assert.Equal("4", Named("IceNum").GetComponent<UILabel>().text);
		Assert.Equal("sound4", Sound());
		Host.Run(0.7f);
		Assert.False(Controller(r).canControl);
		Host.Run(0.2f);
		Assert.True(Controller(r).canControl);
		Host.Run(0.2f);
		Assert.Equal(new Vector3(3, 1, 6), b.localScale);
	}

	[Fact]
	public void IceSixthRefused()
	{
		World.Reset();
		Level();
		Select("IceRobot");
		// Waiting 0.9 s after each press gets past the freeze measured in S2, so each press is a
		// real attempt. Only five blocks appear, the counter reaches 0, and the sixth press plays
		// the refusal sound.
		for (int i = 0; i < 6; i++) { Fire(); Host.Run(0.9f); }
		Assert.Equal(5, Named("EffectObjectsHolder").transform.childCount);
		Assert.Equal("0", Named("IceNum").GetComponent<UILabel>().text);
		Assert.Equal("sound5", Sound());
	}

	/// <summary>
	/// Builds ClawRobot at x = -8. Its claw prefab is a trigger box with TentacleRobotClaw, and its
	/// arm prefab carries a "Joint" child that the test reads to follow the arm's tip.
	/// </summary>
	static void Claw(GameObject robots)
	{
		TentacleRobot t = Scenes.Robot("ClawRobot", robots, -8, 1).AddComponent<TentacleRobot>();
		GameObject claw = Box("Claw", 0, 0, 1, 1, true);
		claw.AddComponent<TentacleRobotClaw>();
		t.clawPrefab = Host.Prefab(claw);
		GameObject arm = Scenes.Obj("Arm");
		arm.AddComponent<TentacleRobotArm>().armJoint = Scenes.Obj("Joint", arm);
		t.armPrefab = Host.Prefab(arm);
	}

	/// <summary>
	/// The crate spans x -12.5 to -11.5, so d = x + 11.5 is the gap from the robot to the crate's
	/// near face. The timings expect the claw to reach out at 5 units/s after 0.55 s: with x = -9,
	/// d = 2.5 and the claw reaches -11.5 at 1.05 s. The claw then grabs the crate, disabling its
	/// gravity, and returns in the same time.
	/// </summary>
	[Fact]
	public void S3_ClawCatchesBreakable()
	{
		World.Reset();
		Level(Claw);
		GameObject r = Named("ClawRobot"), b = Box("Crate", -12, 1.5f, 1, 2);
		b.tag = "breakableTag";
		b.AddComponent<Rigidbody>();
		Select("ClawRobot");
		Walk(-1);
		float x = r.transform.position.x, d = x + 11.5f;
		Fire();
		GameObject claw = Named("Claw(Clone)");
		Host.Run(0.55f + d / 5);
		Assert.Equal(x - d, claw.transform.position.x, 3);
		Assert.Equal(claw.transform.position.x, Named("Joint").transform.position.x, 3);
		Assert.Same(claw.transform, b.transform.parent);
		Assert.False(b.GetComponent<Rigidbody>().useGravity);
		Assert.False(Controller(r).canControl);
		Host.Run(0.5f + d / 5);
		Assert.Equal(x, claw.transform.position.x, 3);
		Assert.False(Controller(r).canControl);
		Host.Run(0.1f);
		// Unity's overloaded == makes a destroyed object compare equal to null, so this checks
		// that the claw was destroyed.
		Assert.True(claw == null);
		Assert.Null(b.transform.parent);
		Assert.True(b.GetComponent<Rigidbody>().useGravity);
		Assert.True(Controller(r).canControl);
	}

	[Fact]
	public void ClawReleasesEveryBreakableItCaught()
	{
		World.Reset();
		Level(Claw);
		// The two boxes are stacked at x = -11, covering y 0.5 to 1.0 and 1.0 to 1.5, so one grab
		// touches both.
		GameObject low = Box("Low", -11, 0.75f, 1, 0.5f), high = Box("High", -11, 1.25f, 1, 0.5f);
		foreach (GameObject b in new[] { low, high }) { b.tag = "breakableTag"; b.AddComponent<Rigidbody>(); }
		Select("ClawRobot");
		Walk(-1);
		Fire();
		Host.Run(5);
		Assert.True(Named("Claw(Clone)") == null);
		foreach (GameObject b in new[] { low, high }) {
			Assert.True(b != null);
			Assert.Null(b.transform.parent);
			Assert.True(b.GetComponent<Rigidbody>().useGravity);
		}
	}

	[Fact]
	public void ClawReachCappedAt12()
	{
		World.Reset();
		Level(Claw);
		GameObject r = Named("ClawRobot");
		// The wall sits far beyond reach, so the claw stops at its 12-unit limit instead of at the
		// wall.
		Box("Wall", -30, 2, 1, 4);
		Select("ClawRobot");
		Walk(-1);
		float x = r.transform.position.x;
		Fire();
		Host.Run(3);
		Assert.Equal(x - 12, Named("Claw(Clone)").transform.position.x, 2);
	}

	/// <summary>
	/// The flyer prefab has gravity off and carries every flyer component. WingRobot spawns it at
	/// its own transform.
	/// </summary>
	static void Flyer(GameObject robots)
	{
		GameObject f = Scenes.Body("FlyerRobot", null, 0, 0);
		f.AddComponent<Rigidbody>().useGravity = false;
		f.AddComponent<FlyRobotController2D>();
		f.AddComponent<FlyRobotControllerAnimation>();
		f.AddComponent<FlyRobotPushBodies>();
		f.AddComponent<FlyRobot2>();
		f.AddComponent<FlyTapTracker>();
		GameObject w = Scenes.Robot("WingRobot", robots, -8, 1);
		FlyRobot fly = w.AddComponent<FlyRobot>();
		fly.effectPrefab = Host.Prefab(f);
		fly.effectTransform = w.transform;
	}

	/// <summary>
	/// Firing hides WingRobot, spawns the flyer where WingRobot stood and points the camera at it.
	/// A second press hops the flyer upward faster than 3 units/s. Two frames of holding Up blow
	/// the crate above at 0.4 of the flyer's vertical speed. After 0.5 s the flyer is gone and
	/// WingRobot returns at the same x with the camera and control.
	/// </summary>
	[Fact]
	public void S4_FlyerHopsBlowsAndHandsBack()
	{
		World.Reset();
		Level(Flyer);
		GameObject w = Named("WingRobot");
		Select("WingRobot");
		Vector3 p = w.transform.position;
		Fire();
		GameObject f = Named("FlyerRobot(Clone)");
		Assert.False(w.activeSelf);
		Assert.Equal(p, f.transform.position);
		Assert.Same(f.transform, RelationManager<CameraScrolling>.GetInstance().GetTarget());
		Transform box = Box("Crate", p.x, p.y + 1.25f).transform;
		box.gameObject.AddComponent<Rigidbody>().useGravity = false;
		Host.Run(0.5f);
		Fire();
		Assert.True(f.GetComponent<Rigidbody>().velocity.y > 3);
		Host.Key(KeyCode.UpArrow, true);
		Host.Frame();
		Host.Frame();
		Assert.Equal(0.4f * f.GetComponent<Rigidbody>().velocity.y, box.GetComponent<Rigidbody>().velocity.y, 3);
		Assert.True(box.GetComponent<Rigidbody>().velocity.y > 1);
		Assert.Equal("sound15", Sound());
		Host.Run(0.5f);
		Assert.True(box.position.y > p.y + 1.26f);
		Assert.True(f == null);
		Assert.True(w.activeSelf);
		Assert.Equal(p.x, w.transform.position.x);
		Assert.Same(w.transform, RelationManager<CameraScrolling>.GetInstance().GetTarget());
		Assert.True(Controller(w).canControl);
	}

	/// <summary>
	/// Builds a shield pickup trigger at (x, 1) whose effect prefab is scaled by 2 and follows the
	/// wearer.
	/// </summary>
	static GameObject Shield(float x)
	{
		GameObject s = Scenes.Obj("Shield");
		s.transform.localScale = Vector3.one * 2;
		s.AddComponent<Renderer>();
		s.AddComponent<ShieldEffect>();
		s.AddComponent<FollowPosition>();
		GameObject t = Box("ShieldItem", x, 1, 1, 1, true);
		t.AddComponent<AudioSource>();
		t.AddComponent<AttactShield>().effect = Host.Prefab(s);
		return t;
	}

	static GameObject Laser(float x)
	{
		GameObject l = Box("Laser", x, 1, 1, 1, true);
		l.AddComponent<AudioSource>();
		l.AddComponent<LaserThunderDamage>();
		return l;
	}

	/// <summary>
	/// IceRobot takes the shield, and the laser at the same spot removes one power per second from
	/// 3. Alpha tracks power / 3, so power 2 gives about 0.667. The shield sits at the robot plus
	/// (0, 1, -0.3). Once the shield is gone, FireRobot dies, and the game-over menu appears a
	/// second later.
	/// </summary>
	[Fact]
	public void S5_ShieldTakenAndWornDownByLaser()
	{
		World.Reset();
		Level();
		Shield(-2);
		Laser(-2);
		Host.Frame();
		Transform s = Named("Shield(Clone)").transform, r = Named("IceRobot").transform;
		Host.Run(0.2f);
		for (int i = 2; i >= 0; i--) {
			Host.Run(1);
			Assert.Equal(i, RelationManager<ShieldPower>.GetInstance("IceRobot").GetShieldPower());
			Assert.Equal(i / 3f, s.GetComponent<Renderer>().material.color.a, 3);
		}
		Assert.Equal(Vector3.one * 2, s.localScale);
		Assert.Equal(r.position + new Vector3(0, 1, -0.3f), s.position);
		Assert.True(GlobalManager.underShield);
		Host.Run(0.5f);
		Assert.True(s == null);
		Assert.False(GlobalManager.underShield);
		Host.Run(0.5f);
		Assert.True(Named("FireRobot").GetComponent<Animation>().IsPlaying("death"));
		Assert.True(GlobalManager.isGameOver);
		Host.Run(1);
		Assert.True(Named("MenuGameOver").activeSelf);
	}

	/// <summary>
	/// Builds a treasure trigger at x = 0 that replaces the robot touching it with a WingRobot
	/// prefab and shows two effects.
	/// </summary>
	static GameObject Treasure()
	{
		GameObject t = Box("Treasure", 0, 1, 1, 1, true);
		TreasureTrigger tt = t.AddComponent<TreasureTrigger>();
		tt.targetRobot = Host.Prefab(Scenes.Robot("WingRobot", null, 0, 0));
		tt.effectSelfPrefab = Host.Prefab(Scenes.Obj("Star"));
		tt.effectSelfPrefab.AddComponent<Renderer>();
		tt.effectRobotPrefab = Host.Prefab(Scenes.Obj("Glow"));
		tt.effectRobotPrefab.AddComponent<Renderer>();
		tt.effectRobotPrefab.AddComponent<FollowPosition>();
		return t;
	}

	/// <summary>
	/// FireRobot touches the treasure at once. The new WingRobot takes its place, its parent and
	/// the camera, and stays frozen for about a second. The treasure is then removed.
	/// </summary>
	[Fact]
	public void S12_TreasureSwapsTheToucher()
	{
		World.Reset();
		Level();
		Vector3 p = Named("FireRobot").transform.position;
		Treasure();
		Host.Run(0.05f);
		GameObject n = Named("WingRobot");
		Assert.True(Named("FireRobot") == null);
		Assert.Same(Named("Robots").transform, n.transform.parent);
		Assert.Equal(p, n.transform.position);
		Assert.Same(n.transform, RelationManager<CameraScrolling>.GetInstance().GetTarget());
		Assert.False(Controller(n).canControl);
		Host.Run(1);
		Assert.True(Controller(n).canControl);
		Assert.True(Named("Treasure") == null);
	}

	[Fact]
	public void S13_WireFreezesAndChangesOnce()
	{
		World.Reset();
		Level();
		GameObject w = Box("Wire", 0, 1, 1, 1, true), r = Named("FireRobot");
		w.AddComponent<Animation>().AddClip(new AnimationClip(), "spin");
		w.AddComponent<AudioSource>();
		WireRobot wr = w.AddComponent<WireRobot>();
		wr.robotRender = Scenes.Obj("Body", w);
		wr.robotRender.AddComponent<Renderer>();
		GameObject e = Scenes.Obj("Change", w);
		e.AddComponent<ChangeEffect>();
		ParticleEmitter pe = Scenes.Obj("Sparks", e).AddComponent<ParticleEmitter>();
		pe.emit = false;
		wr.changeEffect = e.transform;
		wr.petPrefab = Host.Prefab(Scenes.Obj("Pet"));
		wr.petPrefab.AddComponent<FollowPosition>();
		Host.Run(0.05f);
		Assert.True(pe.emit);
		Assert.False(Controller(r).canControl);
		Controller2D c = Controller(r);
		// Counts which of the four possible changes happened (scale, walk speed, jump height,
		// pet), so the test holds whichever single change is applied.
		int changes = (r.transform.localScale != Vector3.one ? 1 : 0) + (c.movement.walkSpeed != 1.4f ? 1 : 0)
			+ (c.jump.height != 1 ? 1 : 0) + (Named("Pet(Clone)") ? 1 : 0);
		Assert.Equal(1, changes);
		Host.Run(3);
		Assert.True(Controller(r).canControl);
		Assert.False(w.GetComponent<Collider>().enabled);
		Assert.False(wr.robotRender.GetComponent<Renderer>().enabled);
	}

	/// <summary>
	/// Playing only 2 s stops before control is handed over at 3 s, so the first press is refused.
	/// The second press is refused because the robot is jumping. The HUD Skill message arrives
	/// during the freeze after the third press, so only one fire circle exists.
	/// </summary>
	[Fact]
	public void FireRefusedUncontrollableJumpingOrFrozen()
	{
		World.Reset();
		World.Level("level_1_1", 2);
		Fire();
		Host.Run(2);
		Host.Key(KeyCode.UpArrow, true);
		Host.Frame();
		Fire();
		Host.Run(1.5f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<FireCircle>());
		Fire();
		Host.Run(0.6f);
		Named("HUD").SendMessage("Skill");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<FireCircle>());
	}

	/// <summary>
	/// The pickup at x = 0 never attaches a shield to FireRobot. The second pickup raises
	/// IceRobot's power from 2 to 3 and restores alpha to 1 without adding a second effect.
	/// </summary>
	[Fact]
	public void ShieldRefreshedButNotForTheFollowed()
	{
		World.Reset();
		Level();
		Shield(0);
		Shield(-2);
		GameObject l = Laser(-2);
		Host.Run(1.1f);
		// Removing the laser stops further drain, so the power read next reflects only the refill.
		UnityEngine.Object.Destroy(l);
		ShieldPower sp = RelationManager<ShieldPower>.GetInstance("IceRobot");
		Renderer s = Named("Shield(Clone)").GetComponent<Renderer>();
		Assert.Equal(2, sp.GetShieldPower());
		Shield(-2);
		Host.Frame();
		Assert.Equal(3, sp.GetShieldPower());
		Assert.Equal(1, s.material.color.a);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ShieldEffect>());
		Assert.False(RelationManager<ShieldPower>.GetInstance("FireRobot").IsAttactedShield());
	}

	[Fact]
	public void LaserHitsOncePerSecond()
	{
		World.Reset();
		Level();
		Shield(-2);
		Box("Laser2", -2, 1, 1, 1, true).AddComponent<LaserThunderDamage2>().gameObject.AddComponent<AudioSource>();
		ShieldPower sp = RelationManager<ShieldPower>.GetInstance("IceRobot");
		// The times add up to 0.9, 1.1, 1.9 and 2.1 s, giving power 3, 2, 2 and 1. That is one hit
		// per second, with none before the first second.
		float[] at = { 0.9f, 0.2f, 0.8f, 0.2f };
		int[] power = { 3, 2, 2, 1 };
		for (int i = 0; i < 4; i++) {
			Host.Run(at[i]);
			Assert.Equal(power[i], sp.GetShieldPower());
		}
	}

	[Fact]
	public void TreasureTakenOnce()
	{
		World.Reset();
		Level();
		Treasure();
		Host.Run(0.05f);
		GameObject ice = Named("IceRobot");
		// Moving IceRobot onto the treasure after the first swap changes nothing, so "Robots"
		// still holds two children and IceRobot keeps its parent.
		ice.transform.position = Vector3.up;
		Host.Run(0.5f);
		Assert.Same(Named("Robots").transform, ice.transform.parent);
		Assert.Equal(2, Named("Robots").transform.childCount);
	}
}
