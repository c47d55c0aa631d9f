using UnityEngine;

/// <summary>
/// The flyer's controller. It walks and jumps as Controller2D does and flies up by its Rigidbody
/// (FlyRobot2 adds the upward speed). Back on the ground after flying, it hands control back to
/// the robot it came from.
/// </summary>
public class FlyRobotController2D : Controller2D
{
	// Upward speed of the Rigidbody while rising in the air, else 0
	public float flyingUpSpeed = 0;

	private GameObject origRobot;
	private bool hasFlown = false;

	// FlyRobot broadcasts the robot it hid when it spawned this flyer.
	public void SetOrigRobot(GameObject robot)
	{
		origRobot = robot;
	}

	public float GetVerticalSpeed()
	{
		return GetComponent<Rigidbody>().velocity.y;
	}

	public bool IsFlying()
	{
		return !IsGrounded() && GetVerticalSpeed() > 0;
	}

	public bool IsFlyingFall()
	{
		return !IsGrounded() && GetVerticalSpeed() <= 0;
	}

	// Controller2D's Update moves the flyer; this runs after it.
	void LateUpdate()
	{
		flyingUpSpeed = IsFlying() ? GetVerticalSpeed() : 0;

		// The hang time grows only in Controller2D's Update, so a frame before the first move (not
		// yet grounded) does not count as flying.
		if (IsFlying() && GetHangTime() > 0)
		{
			hasFlown = true;
		}
		else if (hasFlown && IsGrounded() && origRobot)
		{
			origRobot.SetActiveRecursively(true);
			// FlyRobot.SwitchPosition moves the robot here, follows it and destroys this flyer.
			origRobot.SendMessage("SwitchPosition");
			origRobot = null;
		}
	}
}
