/*
 * Exercises level pieces (pressure buttons, levers, death zones, breaking road, conveyor belts,
 * portals, timed effects and contact effects) using the box, walk and sound helpers pulled in from
 * SkillTests by the static import. Each test resets the world and builds the default level. It
 * then adds the piece under test, drives the robot or advances simulated time with Host.Run, and
 * checks positions, sounds and global state. Button and Lever return the door they are wired to,
 * so a test reads the door's height to see whether the piece fired: 3 is closed and 5 is raised.
 */
using UnityEngine;
using Xunit;
using static SkillTests;

public class PartTests
{
	static Transform Door() { return Box("Door", 12, 3).transform; }
	/// <summary>
	/// Teleports the object to height 1 at the given x, then runs 0.1 s so trigger enter and exit
	/// events can fire before the next move.
	/// </summary>
	static void Put(GameObject g, float x) { g.transform.position = new Vector3(x, 1, 0); Host.Run(0.1f); }

	static Transform Button()
	{
		Transform d = Door();
		GameObject b = Box("Button", 3, 0.6f, 2, 0.4f, true);
		b.AddComponent<Animation>();
		// The door is linked through the doors array, so the button reaches it by reference and
		// not by name.
		b.AddComponent<ButtonTrigger>().doors = new[] { d.gameObject };
		return d;
	}

	static Transform Lever()
	{
		Transform d = Door();
		Animation a = Box("Lever", 2.5f, 1, 1, 1, true).AddComponent<Animation>();
		// Both clips are empty but are registered under these names, so S7 can read the
		// rightToLeft state after the second push.
		a.AddClip(new AnimationClip(), "leftToRight");
		a.AddClip(new AnimationClip(), "rightToLeft");
		a.gameObject.AddComponent<HandleTrigger>().doors = new[] { d.gameObject };
		return d;
	}

	static GameObject Portal(string n, float x)
	{
		GameObject p = Box(n, x, 1, 1, 1, true);
		p.AddComponent<PortalSwitchPosition>();
		return p;
	}

	[Fact]
	public void S6_ButtonHoldsDoorsOut()
	{
		World.Reset();
		Level();
		Transform d = Button();
		Walk(1, 0.9f);
		Assert.Equal(5, d.position.y, 3);
		Assert.Equal("sound19", Sound());
		Walk(-1, 1);
		Assert.Equal(3, d.position.y, 3);
		Assert.Equal("sound24", Sound());
	}

	[Fact]
	public void ButtonDoorsStayWhileSecondBodyOn()
	{
		World.Reset();
		Level();
		Transform d = Button();
		Walk(1, 0.9f);
		// The crate lands on the button too, so when the robot walks off one body is still on it
		// and the doors must stay raised until the crate is destroyed.
		GameObject crate = Box("Crate", 3.8f, 1);
		crate.AddComponent<Rigidbody>();
		Host.Run(0.2f);
		Walk(-1, 1);
		Assert.Equal(5, d.position.y, 3);
		Object.Destroy(crate);
		Host.Run(0.5f);
		Assert.Equal(3, d.position.y, 3);
	}

	[Fact]
	public void S7_LeverSwingsDoorsEachPush()
	{
		World.Reset();
		Level();
		Transform d = Lever();
		Animation a = Named("Lever").GetComponent<Animation>();
		Walk(1, 0.9f);
		Assert.Equal(5, d.position.y, 3);
		Assert.Equal("sound19", Sound());
		Walk(-1, 0.9f);
		// Stepping off and back on counts as a second push, which swings the lever the other way
		// and lowers the door.
		Walk(1, 0.9f);
		Assert.Equal(3, d.position.y, 3);
		Assert.True(a["rightToLeft"].time > 0);
	}

	[Fact]
	public void LeverIgnoresPushDuringSwing()
	{
		World.Reset();
		Level();
		Transform d = Lever();
		GameObject r = Named("FireRobot");
		Put(r, 2.5f);
		// Off and on again within 0.2 s, while the first swing is still running, so this push is
		// expected to be ignored and the door stays up after a full second.
		Put(r, 0);
		Put(r, 2.5f);
		Host.Run(1);
		Assert.Equal(5, d.position.y, 3);
		// Once the swing has finished, the same off-and-on move is a real push and closes the
		// door.
		Put(r, 0);
		Put(r, 2.5f);
		Host.Run(0.5f);
		Assert.Equal(3, d.position.y, 3);
	}

	[Fact]
	public void S8_DeathZoneEndsTheGame()
	{
		World.Reset();
		Level();
		// The zone sits at x 2.5 on the robot's path, and 0.9 s of walking right reaches it.
		Box("DeathZone", 2.5f, 1, 1, 1, true).AddComponent<DeathTrigger>();
		Host.Axis("Horizontal", 1);
		Host.Run(0.9f);
		GameObject r = Named("FireRobot");
		Assert.True(r.GetComponent<Animation>().IsPlaying("death"));
		Assert.Equal("sound25", Sound());
		Assert.False(Controller(r).canControl);
		Assert.True(GlobalManager.isGameOver);
		// The game-over menu appears only after a further second, and by then time is stopped with
		// timeScale 0.
		Host.Run(1);
		Assert.True(Named("MenuGameOver").activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void S9_BreakingRoadBlinksAndGoes()
	{
		World.Reset();
		Level();
		GameObject road = Box("BreakRoad", -2, 1, 1, 1, true);
		road.AddComponent<BreakroadTrigger>();
		Renderer g = road.GetComponent<Renderer>();
		// At 0.3 s the road is in a hidden phase of its blink, at 0.5 s it is visible again, and
		// by 1.9 s it is destroyed; the null check relies on Unity's overloaded equality for
		// destroyed objects.
		Host.Run(0.3f);
		Assert.False(g.enabled);
		Host.Run(0.2f);
		Assert.True(g.enabled);
		Host.Run(1.4f);
		Assert.True(road == null);
	}

	[Fact]
	public void S10_ConveyorShiftsTheRobot()
	{
		World.Reset();
		Level();
		GameObject belt = Box("ConveyorBelt", -2, 0.6f, 3, 0.2f);
		BoxCollider t = belt.AddComponent<BoxCollider>();
		t.isTrigger = true;
		t.size = new Vector3(1, 5, 1);
		// Moving left, the belt carries the IceRobot standing on it 0.6 units in one second, from
		// -2 to -2.6.
		belt.AddComponent<ConveyorBelt>().isRightDirection = false;
		Host.Run(1);
		Assert.Equal(-2.6f, Named("IceRobot").transform.position.x, 2);
	}

	[Fact]
	public void S11_PortalSendsToTheOtherWhichRests()
	{
		World.Reset();
		Level();
		Scenes.Obj("Portals").AddComponent<Portal>();
		Portal("PortalA", 2.5f);
		Transform b = Portal("PortalB", -6).transform;
		// Walking right for 0.8 s carries the robot into PortalA at 2.5, and it should come out
		// near PortalB at -6.
		Host.Axis("Horizontal", 1);
		Host.Run(0.8f);
		Host.Axis("Horizontal", 0);
		Transform r = Named("FireRobot").transform;
		Assert.InRange(r.position.x, -6, -5);
		Assert.Equal("sound8", Sound());
		Quaternion q = b.rotation;
		// PortalB keeps its rotation for the first second after a send and turns again by 2.2 s.
		Host.Run(1);
		Assert.Equal(q, b.rotation);
		Assert.InRange(r.position.x, -6, -4);
		Host.Run(1.2f);
		Assert.NotEqual(q, b.rotation);
	}

	[Fact]
	public void OnePortalAloneDoesNothing()
	{
		World.Reset();
		Level();
		Scenes.Obj("Portals").AddComponent<Portal>();
		Portal("PortalA", 2.5f);
		Walk(1, 0.9f);
		// With no second portal to send to, the robot simply walks on to between 2 and 3.
		Assert.InRange(Named("FireRobot").transform.position.x, 2, 3);
	}

	[Fact]
	public void S14_TimedEffectsRunTheirCourse()
	{
		World.Reset();
		// Effects read these globals, and the direction is expected to be reset to 0 by 0.3 s.
		GlobalManager.curEffectDirection = 1;
		GlobalManager.isCurTargetOnMovingPlatform = false;
		FireCircle fire = Scenes.FireEffect().GetComponentInChildren<FireCircle>();
		Transform ball = fire.rushFireBall.transform;
		LightCircle light = Scenes.Obj("LightCircle").AddComponent<LightCircle>();
		light.delayTime = 0.2f;
		light.stayTime = 0.3f;
		Transform bolt = (light.rushFireBall = Scenes.Obj("Bolt", light.gameObject)).transform;
		Smoke smoke = Scenes.Obj("Smoke").AddComponent<Smoke>();
		smoke.firstScaleTo = 2;
		smoke.stayTime = 1;
		RotatingFlame flame = Scenes.Obj("Flame").AddComponent<RotatingFlame>();
		flame.delayTime = 0.1f;
		flame.stayTime = 0.5f;
		ParticleEmitter sparks = Scenes.Obj("Sparks").AddComponent<ParticleEmitter>();
		sparks.gameObject.AddComponent<StopEmittingAfterDelay>();
		// At 0.3 s the direction is reset, the flame is rotating and the sparks have stopped. At
		// 1.0 s the fire circle has shrunk to zero with its spark gone, the bolt is at half scale,
		// the smoke is at firstScaleTo, and the flame is destroyed, past its 0.1 s delay plus 0.5
		// s stay. At 3.6 s the fireball is parked at x -40 at full scale, the bolt is back at the
		// origin and the smoke has shrunk to zero.
		Host.Run(0.3f);
		Assert.Equal(0, GlobalManager.curEffectDirection);
		Assert.NotEqual(Quaternion.identity, flame.transform.rotation);
		Assert.False(sparks.emit);
		Host.Run(0.7f);
		Assert.Equal(Vector3.zero, fire.transform.localScale);
		Assert.True(fire.spark1 == null);
		Assert.Equal(Vector3.one * 0.5f, bolt.localScale);
		Assert.Equal(Vector3.one * 2, smoke.transform.localScale);
		Assert.True(flame == null);
		Host.Run(2.6f);
		Assert.Equal(new Vector3(-40, 0, 0), ball.position);
		Assert.Equal(1, ball.localScale.x);
		Assert.Equal(Vector3.zero, bolt.position);
		Assert.Equal(Vector3.zero, smoke.transform.localScale);
	}

	[Fact]
	public void S14_ContactEffects()
	{
		World.Reset();
		Level();
		GameObject firer = Box("Firer", 4, 1), iron = Box("BoxIron", 5, 1);
		firer.AddComponent<Firer>().effect = Host.Prefab(Scenes.Obj("Flame"));
		GameObject spark = iron.AddComponent<BoxIron>().effect = Host.Prefab(Scenes.Obj("Spark"));
		Walk(1);
		Fire();
		// The first shot hits the Firer at x 4, which is destroyed and leaves a flame 0.8 above
		// it.
		Host.Run(1.5f);
		Assert.True(firer == null);
		Assert.Equal(new Vector3(4, 1.8f, 0), Named("Flame(Clone)").transform.position);
		Assert.Equal("sound6", Sound());
		// The second shot hits BoxIron, which survives; the spark appears at its centre and the
		// fireball is gone.
		Fire();
		Host.Run(1.5f);
		Assert.True(iron);
		Assert.Equal(new Vector3(5, 1, 0), Named("Spark(Clone)").transform.position);
		Assert.True(Named("FireBall") == null);

		GameObject foot = Scenes.Obj("FootEffect", Named("IceRobot"), -2, 0.5f);
		// The same spark prefab serves the foot, so after one frame of contact there are two Spark
		// clones: one from the iron box and one from the foot.
		foot.AddComponent<Foot>().collisionParticleEffect = spark;
		foot.GetComponent<Rigidbody>().isKinematic = true;
		foot.GetComponent<Collider>().isTrigger = true;
		GameObject bg = Scenes.Obj("Background");
		bg.transform.localScale = new Vector3(4, 2, 1);
		Material m = bg.AddComponent<Renderer>().material;
		bg.AddComponent<RepeatTexture>();
		bg.AddComponent<ScrollingBackground>();
		Host.Frame();
		Assert.Equal("sound20", Sound());
		Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "Spark(Clone)").Length);
		// Texture scale is expected to equal the object's scale (4, 2). The offset follows the
		// camera at 1/200 of its x and 1/100 of its y, so camera x 10 would give offset x 0.05.
		Assert.Equal(new Vector2(4, 2), m.mainTextureScale);
		Vector3 c = Camera.main.transform.position;
		Assert.Equal(c.x / 200, m.mainTextureOffset.x, 4);
		Assert.Equal(c.y / 100, m.mainTextureOffset.y, 4);
	}
}
