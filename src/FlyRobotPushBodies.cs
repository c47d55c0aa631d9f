using UnityEngine;

/// <summary>
/// Pushes non-kinematic rigidbodies that the controller walks into. While flying up, it blows
/// bodies above the robot upward instead.
/// </summary>
public class FlyRobotPushBodies : MonoBehaviour
{
	/*
	Put this on a "pushable" object's controller. If it collides with another controller flagged as a pusher it will 
	be displaced.
	*/
	
	public float pushPower = 0.4f;
	public LayerMask pushLayers = -1;
	
	private float lastSoundTime = 0;
	private FlyRobotController2D controller;

	private float pushPowerFix = 1.0f;

	void Start(){
		controller = GetComponent<FlyRobotController2D>();
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// No rigidbody or is kinematic
		if(body == null || body.isKinematic)
			return;
		
		if(body.gameObject.name.Contains("IceBlock"))
		{
			//Ice Block is a lightwight object, pushed by player
		}
		// The body's layer becomes a one-bit mask, e.g. layer 8 gives 256, and that bit must also
		// be set in pushLayers.
		var bodyLayerMask = (LayerMask)(1 << body.gameObject.layer);
		if((bodyLayerMask.value & pushLayers.value) == 0)
			return;
		// Hits moving mostly downward, such as standing on the body, push nothing.
		if(hit.moveDirection.y < -0.3f)
			return;

		if(Time.time - lastSoundTime < 1.5f)
		{
			
		}
		else
		{
			RelationManager<SoundController>.GetInstance().PlaySound(15);
			lastSoundTime = Time.time;
		}

		Vector3 upBlowSpeed;
		if (controller.flyingUpSpeed > 0.5)
		{
			if(hit.transform.position.y > transform.position.y)
			{
				// The upward speed is capped at flyingUpSpeed, and the body gets no horizontal
				// push.
				upBlowSpeed = new Vector3(0, Mathf.Min(pushPower * controller.GetVerticalSpeed(), controller.flyingUpSpeed), 0);

				body.velocity = upBlowSpeed;
				D.P(body.velocity);

				return;
			}
		}
		
		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

		pushPowerFix = controller.IsGrounded() ? 1.0f : 1.0f;
		
		body.velocity = pushDir * pushPowerFix * pushPower * Mathf.Min(controller.GetSpeed(), controller.movement.walkSpeed);
		
		GetComponent<Animation>().Play("Push");
	}
}
