/*
 * Drives the robot's legacy Animation component from the state of a FlyRobotController2D on the
 * same object. Start configures the clips: looping by default, one-shot death, attack and idle
 * actions, scaled speeds, and the three jump clips on layer 1 so they play over the base walk or
 * idle layer. Update plays the flying clip whenever the controller reports flight, then picks walk
 * or idle only when no lock is set. The locks are control, death, the landing window and attack.
 * The private Did* handlers have no callers in this class and are reached by name through
 * SendMessage, as ShieldPower does with DidDeadInElectricOrLaser.
 */
using UnityEngine;
using System.Collections;

public class FlyRobotControllerAnimation : MonoBehaviour
{
	private FlyRobotController2D controller;
	/// <summary>
	/// Starts false, so Update never cross-fades to walk or idle until SetControllable(true) is
	/// called.
	/// </summary>
	private bool canControl = false;
	private bool hasPlayDeadAnimation = false;

	public bool hasPlayAttackAnimation = false;

	private float walkAnimationSpeedModifier = 1.4f;
	private float jumpAnimationSpeedModifier = 1.8f;
	private float jumpLandAnimationSpeedModifier = 2.0f;
	private float flyAnimationSpeedModifier = 1.2f;

	private float hangTimeUntilFallingAnimation = 0.01f;

	/// <summary>
	/// Cleared by DidLand and set again 0.3 s later by FinishJumpFall; while false, Update leaves
	/// the landing clip alone.
	/// </summary>
	private bool hasJumpFallFinished = true;

	//养在一边的动作名称表
	private string[] leisureActionNames =
	{
		"action01",
		"action02",
		"action03"
	};

	private void Start()
	{
		// Stop all animations
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play("idle");
		
		GetComponent<Animation>().wrapMode = WrapMode.Loop;

		AnimationState deadState = GetComponent<Animation>()["death"];
		deadState.wrapMode = WrapMode.Once;

		// Layer 1 outranks the base layer 0 clips such as walk and idle, so the jump clips
		// override them while playing.
		int layer = 1;

		AnimationState jumpState = GetComponent<Animation>()["jump"];
		jumpState.layer = layer;
		// Speeds multiply whatever the clip already has, so a clip at speed 1 plays at 1.8 here.
		jumpState.speed *= jumpAnimationSpeedModifier;
		jumpState.wrapMode = WrapMode.Once;

		AnimationState jumpStayState = GetComponent<Animation>()["jumpStay"];
		jumpStayState.layer = layer;
		// ClampForever holds the last jumpStay frame until DidLand stops the jump and plays
		// jumpFall.
		jumpStayState.wrapMode = WrapMode.ClampForever;

		AnimationState jumpFallState = GetComponent<Animation>()["jumpFall"];
		jumpFallState.layer = layer;
		jumpFallState.speed *= jumpLandAnimationSpeedModifier;
		jumpFallState.wrapMode = WrapMode.Once;

		// Walking/running/gliding
		AnimationState runState = GetComponent<Animation>()["run"];
		
		AnimationState walkState = GetComponent<Animation>()["walk"];
		walkState.speed *= walkAnimationSpeedModifier;
		
		AnimationState glideState = GetComponent<Animation>()["fly"];
		glideState.speed *= flyAnimationSpeedModifier;
		glideState.wrapMode = WrapMode.Once;

		glideState = GetComponent<Animation>()["flyquDownStay"];
		glideState.speed *= flyAnimationSpeedModifier;
		glideState.wrapMode = WrapMode.Once;

		glideState = GetComponent<Animation>()["flyLeftRight"];
		glideState.speed *= flyAnimationSpeedModifier;
		glideState.wrapMode = WrapMode.Once;

		//攻击动作
		AnimationState attackState = GetComponent<Animation>()["attack"];
		attackState.wrapMode = WrapMode.Once;

		//变身动作
		AnimationState magicState = GetComponent<Animation>()["magic"];
		magicState.wrapMode = WrapMode.Once;
		magicState.speed *= jumpLandAnimationSpeedModifier;
		{
			AnimationState oneActionState;
			for(int i = 0; i < leisureActionNames.Length; i ++)
			{
				oneActionState = GetComponent<Animation>()[leisureActionNames[i]];
				oneActionState.wrapMode = WrapMode.Once;
			}
		}
		
		controller = GetComponent("FlyRobotController2D") as FlyRobotController2D;
	}

	private void Update()
	{
		if(GlobalManager.isGameOver)
		{
			return;
		}

		// This check runs before the lock guard, so flyLeftRight is restarted every frame of
		// flight even while dead, attacking or not controllable.
		if (controller.IsFlying() || controller.IsFlyingFall())
		{
			GetComponent<Animation>().Play("flyLeftRight");
		}

		if(!canControl || hasPlayDeadAnimation ||!hasJumpFallFinished || hasPlayAttackAnimation)
		{
			// Do not disturb death animation;
			return;
		}


		if(controller.IsMoving())
		{
			GetComponent<Animation>().CrossFade("walk");
		}
		else
		{
			// A 0.5 s fade gives a slower settle into idle than the default fade used for walk.
			GetComponent<Animation>().CrossFade("idle", 0.5f);
		}
	}

	public void SetControllable(bool controllable)
	{
		canControl = controllable;
	}

	private void PlayAnimation(string animationName)
	{
		GetComponent<Animation>().Play(animationName);
	}

	//随机播放一个动作
	private void PlayLeisureAction()
	{
		StartCoroutine(DelayPlayLeisureAction());
	}

	private IEnumerator DelayPlayLeisureAction()
	{
		yield return new WaitForSeconds(4);

		if(!controller.IsMoving())
		{
			// Random.Range with int bounds excludes the upper one, so the index is 0, 1 or 2,
			// matching the three names; idle is queued to follow the action.
			GetComponent<Animation>().Play(leisureActionNames[Random.Range(0,3)]);
			GetComponent<Animation>().CrossFadeQueued("idle");
		}
	}

	//遭到致命攻击死亡
	private void DidDead()
	{
		// Only the first death handler to run plays anything; later calls find
		// hasPlayDeadAnimation set and return.
		if (!hasPlayDeadAnimation)
		{
			RelationManager<SoundController>.GetInstance().PlaySound(13);
			
			controller.SetControllable(false);
			hasPlayDeadAnimation = true;
			GetComponent<Animation>().Play("death");
		}
	}

	//遭到激光电死
	private void DidDeadInElectricOrLaser()
	{
		if (!hasPlayDeadAnimation)
		{
			controller.SetControllable(false);
			hasPlayDeadAnimation = true;
			GetComponent<Animation>().Play("death");
		}
	}

	//遭到炸弹攻击死亡
	private void DidDeadKillByBuzzer()
	{
		if (!hasPlayDeadAnimation)
		{
			controller.SetControllable(false);
			hasPlayDeadAnimation = true;
			GetComponent<Animation>().Play("death");
			
			RelationManager<InputController>.GetInstance().PauseGame();
		}
	}


	//遭到掉落死亡
	private void DidDeadInDeathArea()
	{
		if (!hasPlayDeadAnimation)
		{
			RelationManager<SoundController>.GetInstance().PlaySound(25);
			controller.SetControllable(false);

			GetComponent<Animation>().Play("death");
			
			hasPlayDeadAnimation = true;
		}
	}

	//跳起动作
	private void DidJump()
	{
		// Jump
		RelationManager<SoundController>.GetInstance().PlaySound(22);
		GetComponent<Animation>().Play("jump");
		
		// JumpStay
		GetComponent<Animation>().PlayQueued("jumpStay");
	}
	
	//落地动作
	private void DidLand()
	{
		// Stop jump
		GetComponent<Animation>().Stop("jump");

		// JumpFall
		hasJumpFallFinished = false;

		GetComponent<Animation>().Play("jumpFall");
		GetComponent<Animation>().Blend("jumpFall", 0f);
		// Until FinishJumpFall runs 0.3 s later, Update's guard skips walk and idle so the landing
		// clip is not cut off.
		Invoke("FinishJumpFall", 0.3f);
	}

	//跳跃起来之后再落地要间隔一定的时间才能继续跳，防跳跃BUG
	void FinishJumpFall()
	{
		hasJumpFallFinished = true;
	}
}
