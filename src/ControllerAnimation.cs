/*
 * Plays the character's legacy Animation clips from Controller2D state and from messages sent to
 * the object (DidJump, DidLand and the DidDead variants). Start sets layers, speeds and wrap modes
 * and finds the controller; Update crossfades between walk and idle. A death, the 0.3 s after
 * landing, or an attack flag blocks Update. canControl changes only through SetControllable and
 * starts false, so until that call Update keeps crossfading to idle.
 */
using UnityEngine;
using System.Collections;

public class ControllerAnimation : MonoBehaviour
{
	private Controller2D controller;

	private bool canControl;
	private bool hasPlayDeadAnimation = false;
	public bool hasPlayAttackAnimation = false;
	

	//HACK:Animations were meant to move at 30 fps.
	//these are used to cheaply change it to what you'd expect
	private	float walkAnimationSpeedModifier = 1.4f;
	private	float jumpAnimationSpeedModifier = 1.8f;
	private	float jumpLandAnimationSpeedModifier = 2.0f;
	
	//The control script watches the hangtime of the character, and after this value of seconds it'll switch to falling animation
	//this only happens when we haven't hit the ground, and we were starting to move horizontally
	private float hangTimeUntilFallingAnimation = 0.01f;

	/// <summary>
	/// False for 0.3 s after DidLand, until the Invoke calls FinishJumpFall.
	/// </summary>
	private bool hasJumpFallFinished = true;

	/// <summary>
	/// Each name must exist as a clip on the Animation component, since Start indexes it directly.
	/// </summary>
	private string[] leisureActionNames={"action01","action02","action03"};
	
	void Start ()
	{
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play("idle");

		//HACK:Setting animations to loop
		GetComponent<Animation>().wrapMode = WrapMode.Loop;

		//this prevents player from doin jumping animation at the start of the level
		int jumpLayer = 1;

		AnimationState jumpState = GetComponent<Animation>()["jump"];
		jumpState.layer = jumpLayer;
		jumpState.speed *= jumpAnimationSpeedModifier;
		jumpState.wrapMode = WrapMode.Once;

		AnimationState jumpStayState = GetComponent<Animation>()["jumpStay"];
		jumpStayState.layer = jumpLayer;
		// ClampForever holds the last frame of jumpStay until DidLand stops the jump layer.
		jumpStayState.wrapMode = WrapMode.ClampForever;

		AnimationState jumpFallState = GetComponent<Animation>()["jumpFall"];
		jumpFallState.layer = jumpLayer;
		jumpFallState.speed *= jumpLandAnimationSpeedModifier;
		jumpFallState.wrapMode = WrapMode.Once;

		AnimationState walkState = GetComponent<Animation>()["walk"];
		walkState.speed *= walkAnimationSpeedModifier;

		AnimationState attackState = GetComponent<Animation>()["attack"];
		attackState.wrapMode = WrapMode.Once;

		AnimationState magicState = GetComponent<Animation>()["magic"];
		magicState.wrapMode = WrapMode.Once;
		magicState.speed *= jumpLandAnimationSpeedModifier;

		for(int i=0;i<leisureActionNames.Length;i++)
		{
			GetComponent<Animation>()[leisureActionNames[i]].wrapMode = WrapMode.Once;
		}
		
		// Looked up by type name as a string and cast; the cast gives null if no Controller2D is
		// found.
		controller = gameObject.GetComponent("Controller2D") as Controller2D;
	}
	
	void Update ()
	{
		if(GlobalManager.isGameOver)
		{
			return;
		}

		if(!canControl)
		{
			gameObject.GetComponent<Animation>().CrossFade("idle");
			return;
		}
		
		// Any of these flags keeps the current clip instead of switching to walk or idle.
		if(hasPlayDeadAnimation || !hasJumpFallFinished || hasPlayAttackAnimation)
		{
			return;
		}
		
		if(controller.IsMoving())
		{
			GetComponent<Animation>().CrossFade("walk");
		}
		else
		{
			GetComponent<Animation>().CrossFade("idle", 0.5f);
		}
		
		
	}
	
	public void SetControllable(bool controllable)
	{
		canControl = controllable;
		
	}

	void PlayAnimation(string animationName)
	{
		GetComponent<Animation>().Play(animationName);
	}

	void PlayLeisureAction()
	{
		StartCoroutine(DelayPlayLeisureAction());
	}

	/// <summary>
	/// Waits 4 seconds, then plays a random leisure clip only if the character is still idle.
	/// Random.Range(0,3) on ints gives 0 to 2, one index per name, and idle is queued to follow.
	/// </summary>
	IEnumerator DelayPlayLeisureAction()
	{
		yield return new WaitForSeconds(4);
		if(!controller.IsMoving())
		{
			GetComponent<Animation>().Play(leisureActionNames[Random.Range(0,3)]);
			GetComponent<Animation>().CrossFadeQueued("idle");
		}
	}

	
	void DidDead()
	{
		// hasPlayDeadAnimation is private and only ever set to true, so each death handler acts at
		// most once and Update returns early from then on.
		if(!hasPlayDeadAnimation)
		{
			RelationManager<SoundController>.GetInstance().PlaySound(13);

			controller.SetControllable(false);
			
			GetComponent<Animation>().Play("death");
			hasPlayDeadAnimation = true;
		}
	}

	void DidDeadKillByBuzzer()
	{
		if(!hasPlayDeadAnimation)
		{
			controller.SetControllable(false);
			hasPlayDeadAnimation = true;
			GetComponent<Animation>().Play("death");
			RelationManager<InputController>.GetInstance().PauseGame();
		}
	}

	void DidDeadInElectricOrLaser()
	{
		if(!hasPlayDeadAnimation)
		{
			controller.SetControllable(false);
			GetComponent<Animation>().Play("death");
			hasPlayDeadAnimation = true;
		}
	}

	void DidDeadInDeathArea()
	{
		if(!hasPlayDeadAnimation)
		{
			RelationManager<SoundController>.GetInstance().PlaySound(25);
			controller.SetControllable(false);
			GetComponent<Animation>().Play("death");
			hasPlayDeadAnimation = true;
		}
	}

	void DidJump()
	{
		RelationManager<SoundController>.GetInstance().PlaySound(22);
		GetComponent<Animation>().Play("jump");
		// jumpStay starts when jump ends and then holds on its last frame.
		GetComponent<Animation>().PlayQueued("jumpStay");
	}
	
	void DidLand()
	{
		GetComponent<Animation>().Stop("jump");
		
		hasJumpFallFinished = false;
		GetComponent<Animation>().Play("jumpFall");
		// Blend with weight 0 fades jumpFall out over Unity's default 0.3 s fade, the same length
		// as the FinishJumpFall delay.
		GetComponent<Animation>().Blend("jumpFall", 0);
		
		Invoke("FinishJumpFall", 0.3f);
	}
	
	void FinishJumpFall()
	{
		hasJumpFallFinished = true;
	}
	
}
