/*
 * Performs a grounded claw attack at most once every 2.5 s. A raycast along the movement direction
 * sets how far the claw travels. The claw and arm are spawned and the claw is tweened out and
 * back. The arm joint follows the claw each frame in Update. Control is frozen until ResetFroze
 * destroys both objects.
 */
using UnityEngine;

public class TentacleRobot : MonoBehaviour
{
	public GameObject clawPrefab;
	public GameObject armPrefab;

	private float clawDistance = 5.0f;
	private float clawDistanceMax = 12.0f;
	
	private GameObject claw;
	private GameObject arm;
	
	private float lastAttackTime;
	
	private Controller2D controller;
	private ControllerAnimation animationCtrl;

	private float attackInterval = 2.5f;
	private float freezeTime = 3.0f;

	
	void Start(){
		controller = GetComponent("Controller2D") as Controller2D;
		animationCtrl = GetComponent<ControllerAnimation>();
	}
	
	void FireEffect()
	{
		if(!controller.IsGrounded())
		{
			return;
		}
	
		if (Time.time < lastAttackTime + attackInterval)
		{
			return;
		}
		lastAttackTime = Time.time;
		
		//使用动画
		GetComponent<Animation>().Play("attack");
		
		Vector3 orginPos = transform.position;
		//射线探测挡在前面障碍处
		RaycastHit hitInfo;
		Vector3 start = new Vector3(orginPos.x, orginPos.y + 0.6f, orginPos.z);
		if(Physics.Raycast(start,
		                   controller.movement.direction,
		                   out hitInfo))
		{
			// Distance is capped at 12. With no hit, the value from the previous attack is kept,
			// initially 5.
			clawDistance = hitInfo.distance;

			if(clawDistance > clawDistanceMax)
			{
				clawDistance = clawDistanceMax;
			}
		}

		float endPos_x = orginPos.x + controller.movement.direction.x * clawDistance;

		claw = Instantiate(clawPrefab, orginPos,Quaternion.identity) as GameObject;
		arm = Instantiate(armPrefab, orginPos,Quaternion.identity) as GameObject;
		int rotationDir = controller.movement.direction.x > 0 ? 1 : -1;
		claw.transform.localScale = new Vector3(rotationDir, 1, 1);

		// The claw travels at 5 units per second: a distance of 10 gives 2 s out from 0.5 s, then
		// 2 s back from 2.6 s.
		float timeHalf = clawDistance / 5;
		//往前面飞
		iTween.MoveTo(claw, iTween.Hash("delay", 0.5f, "x",endPos_x, "time", timeHalf, "looptype", iTween.LoopType.none));
		//往后面收
		iTween.MoveTo(claw, iTween.Hash("delay", 0.6f + timeHalf, "x",transform.position.x, "time", timeHalf, "looptype", iTween.LoopType.none));

		if(RelationManager<SoundController>.GetInstance().IsSoundOn())
		{
			GetComponent<AudioSource>().Play();
		}
		
		controller.SetControllable(false);
		animationCtrl.hasPlayAttackAnimation = true;

		// The freeze covers both moves plus 1.1 s, so distance 10 freezes for 5.1 s.
		freezeTime = 1.1f + timeHalf + timeHalf; 
		Invoke("ResetFroze", freezeTime);
	}

	void ResetFroze()
	{
		//机关飞出去的时候不要逼迫帝国机器人停滞
		Destroy(claw, 0.0f);
		Destroy(arm, 0.0f);
		animationCtrl.hasPlayAttackAnimation = false;
		// Control returns only if this robot is still GlobalManager's current target.
		if(GlobalManager.curTarget && GlobalManager.curTarget.name == gameObject.name)
		{
			controller.SetControllable(true);
		}
	}
	
	void Update()
	{
		if(arm != null)
		{
			arm.SendMessage("MoveArmJoint",claw.transform.position);
		}
	}
}
