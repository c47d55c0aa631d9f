using UnityEngine;

/// <summary>
/// Same pushing as FlyRobotPushBodies, but driven by a Controller2D and with no upward blow.
/// </summary>
public class PlatformerPushBodies : MonoBehaviour
{
	/*
	Put this on a "pushable" object's controller. If it collides with another controller flagged as a pusher it will 
	be displaced.
	*/
	
	public float pushPower = 0.5f;
	public LayerMask pushLayers = -1;
	
	private float lastSoundTime = 0;

	private float pushPowerFix = 2.0f;
	private Controller2D controller;

	void Start(){
		controller = GetComponent<Controller2D>();
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// No rigidbody or is kinematic
		if(body == null || body.isKinematic)
			return;
		
		var bodyLayerMask = (LayerMask)(1 << body.gameObject.layer);
		if((bodyLayerMask.value & pushLayers.value) == 0)
			return;
		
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
		
		// The push drops to 80% while airborne. E.g. pushPower 0.5 and grounded, with speed capped
		// at a walkSpeed of 3, gives a velocity of 1.5 along pushDir.
		pushPowerFix = controller.IsGrounded() ? 1.0f : 0.8f;

		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

		body.velocity = pushDir * pushPowerFix * pushPower * Mathf.Min(controller.GetSpeed(), controller.movement.walkSpeed);
		
		GetComponent<Animation>().Play("Push");
	}
}
