/*
 * Moves a CharacterController character on the x-y plane with buffered jumps, gravity,
 * moving-platform carry and conveyor nudges. Each Update reads horizontal input and GlobalManager
 * requests, smooths speed, applies gravity and then jumping, replays last frame's platform motion,
 * calls controller.Move, and resolves landing. OnControllerColliderHit runs during Move and picks
 * the platform that the next frame will follow. ApplyGravity must run before ApplyJumping, because
 * a jump's upward speed has to replace the small downward pull set on grounded frames. DidJump and
 * DidLand go through SendMessage, so this class and its sibling components react to them.
 */
using UnityEngine;

[RequireComponent (typeof(CharacterController))]
[AddComponentMenu("2D Platformer/Controller2D")]
public class Controller2D : MonoBehaviour
{
	/// <summary>
	/// Movement tuning plus runtime state; fields marked NonSerialized are reset from these
	/// defaults and are not saved by the inspector.
	/// </summary>
	[System.Serializable]
	public class PlatformerControllerMovement
	{
		// The speed when walking
		public float walkSpeed = 1f;
		
		public float runSpeed = 2f;
		
		// The gravity for the character
		public float gravity = 20f;
		public float maxFallSpeed = 10f;

		/// <summary>
		/// Multiplied by Time.deltaTime to give the Lerp fraction per frame; at 60 fps, 10 closes
		/// about one sixth of the gap to the target speed each frame.
		/// </summary>
		public float speedSmoothing = 10f;
		public float rotationSmoothing = 10f;
		
		// The current move direction in x-z
		[System.NonSerialized]
		public Vector3 direction = Vector3.zero;
		// The current vertical speed
		[System.NonSerialized]
		public float verticalSpeed = 0f;
		// The current x-z move speed
		[System.NonSerialized]
		public float speed = 0f;
		
		// The last collision flags returned from controller.Move
		[System.NonSerialized]
		public CollisionFlags collisionFlags;
		
		[System.NonSerialized]
		public bool isMoving = false;
		
		[System.NonSerialized]
		public Vector3 inAirVelocity = Vector3.zero;
		
		[System.NonSerialized]
		public Vector3 velocity = new Vector3(0,0,0);
		
		/// <summary>
		/// Seconds spent off the ground, reset to 0 on every grounded frame.
		/// </summary>
		[System.NonSerialized]
		public float hangTime = 0;
		/// <summary>
		/// Horizontal velocity added per airborne second while input is held; Awake overrides this
		/// to 0.5.
		/// </summary>
		public float inAirControlAcceleration = 1.2f;
	}
	
	[System.Serializable]
	public class PlatformerControllerJumping
	{
		[System.NonSerialized]
		public float timeout = 0.15f;
		[System.NonSerialized]
		public bool jumping = false;
		[System.NonSerialized]
		public bool doubleJumping = false;
		[System.NonSerialized]
		public bool canDoubleJump = false;
		[System.NonSerialized]
		public bool reachedApex = false;
		/// <summary>
		/// Starts far in the past so no jump is pending at start; DidJump resets it here after each
		/// jump.
		/// </summary>
		[System.NonSerialized]
		public float lastButtonTime = -10;
		[System.NonSerialized]
		public float lastStartHeight = 0;
		
		public bool enabled = true;
		public float height = 1f;
		public float extraHeight = 1.1f;
		public float doubleJumpHeight = 2.1f;
		[System.NonSerialized]
		public float repeatTime = 0.04f;
		[System.NonSerialized]
		public float lastTime = -1;
		
	}
	
	public Transform spawnPoint;
	
	public PlatformerControllerMovement movement;
	public PlatformerControllerJumping jump;

	private CharacterController controller;
	/// <summary>
	/// Set by OnControllerColliderHit during Move; the local and global points record where the
	/// character stood so the next Update can apply the platform's movement since then.
	/// </summary>
	private Transform activePlatform;
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;
	private Vector3 lastPlatformVelocity;

	public bool canControl = true;
	public bool canMove = true;
	
	private bool areEmittersOn = false;
	
	public bool underShield = false;
	private bool canJump = false;
	private float lastJumpTime;
	
#region MOVING_PLATFORM
	/// <summary>
	/// Offset added on every controller hit against an object named ConveyorBelt; its sign comes
	/// from SetConveyorBeltMovingDistance.
	/// </summary>
	private Vector3 conveyorBeltMovingDistance = new Vector3(0.01f, 0, 0);
#endregion
	
	void Awake ()
	{		
		// Replaces any inspector-assigned movement block with a fresh instance, so only the class
		// defaults and the two overrides below apply.
		movement = new PlatformerControllerMovement();
		movement.inAirControlAcceleration = 0.5f;
		movement.walkSpeed = 1.4f;
		
		// Gives direction a nonzero world vector before any input, so Quaternion.LookRotation in
		// Update has a valid axis.
		movement.direction = transform.TransformDirection(Vector3.forward);

		controller = GetComponent<CharacterController>();
	}

	void Start()
	{
		AddPushAnim();
	}

	void AddPushAnim()
	{
		AnimationClip animClipPush = Resources.Load("Push") as AnimationClip;
		
		GetComponent<Animation>().AddClip(animClipPush, "Push");
	}
	
	/// <summary>
	/// Zeroes both speeds so the character does not carry momentum to the spawn point;
	/// inAirVelocity is left as it is.
	/// </summary>
	void Spawn()
	{
		movement.verticalSpeed = 0;
		movement.speed = 0;
		transform.position = spawnPoint.position;
	}
	
	void OnDeath()
	{
		GlobalManager.isGameOver = false;
		Spawn();
	}
	
	/// <summary>
	/// Builds h from a one-shot GlobalManager.curDirection (cleared once read), which a nonzero
	/// keyboard axis overrides, and forces 0 without control. Target speed = min(|h|,1) * walkSpeed
	/// * runSpeed; for example h = 1 with walk 1.4 and run 2 gives 2.8 units/s.
	/// </summary>
	void UpdateSmoothedMovementDirection ()
	{		
		float h = 0;
		if(canControl && GlobalManager.curDirection != 0)
		{
			h=GlobalManager.curDirection;
			GlobalManager.curDirection = 0;
		}

		if(Input.GetAxisRaw("Horizontal") != 0)
		{
			h=Input.GetAxisRaw("Horizontal");
		}

		if(!canControl)
		{
			h=0;
			if(!IsJumping() && IsMoving())
			{

			}
		}

		movement.isMoving = Mathf.Abs(h) > 0;
		
		// Direction changes only while input is nonzero, so facing is kept after the key is
		// released.
		if (movement.isMoving) 
		{
			movement.direction = new Vector3(h, 0, 0);
		}
		if (controller.isGrounded) 
		{
			float curSmooth = movement.speedSmoothing * Time.deltaTime;
			float targetSpeed = Mathf.Min(Mathf.Abs(h), 1.0f);
			targetSpeed *= movement.walkSpeed;
			targetSpeed *= movement.runSpeed;
			movement.speed = Mathf.Lerp(movement.speed, targetSpeed, curSmooth);
			movement.hangTime = 0.0f;
		} else 
		{
			float curSmooth = movement.speedSmoothing * Time.deltaTime;
			float targetSpeed = Mathf.Min(Mathf.Abs(h), 1);
			targetSpeed *= movement.walkSpeed;
			targetSpeed *= movement.runSpeed;
			movement.speed = Mathf.Lerp(movement.speed, targetSpeed, curSmooth);
			
			// In the air, held input adds to inAirVelocity at inAirControlAcceleration per second
			// in the sign of h; at 0.5, one second of holding right adds 0.5 units/s. It is
			// cleared only on grounded frames in Update.
			movement.hangTime += Time.deltaTime;
			if (movement.isMoving) 
			{
				movement.inAirVelocity += new Vector3(Mathf.Sign(h), 0, 0) * Time.deltaTime * movement.inAirControlAcceleration;
			}
		}
	}
	
	void FixedUpdate ()
	{
		// Pins z to 0 on every physics step to keep the character on the 2D plane.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}
	
	/// <summary>
	/// Guard order: no control, too soon after the last jump, or already jumping each skip the
	/// jump. Otherwise it jumps only when grounded and a press was recorded within timeout; a press
	/// at t=3.00 still jumps on landing at 3.10, but not at 3.20.
	/// </summary>
	void ApplyJumping ()
	{
		if(!canControl)
		{
			return;
		}
		
		// Prevent jumping too fast after each other
		if (jump.lastTime + jump.repeatTime > Time.time)
			return;
		
		if(jump.jumping)
		{
			return;
		}


		if (jump.enabled && controller.isGrounded && Time.time < jump.lastButtonTime + jump.timeout) 
		{			
			lastJumpTime = Time.time;
			
			movement.verticalSpeed = CalculateJumpVerticalSpeed (jump.height);
			// lastPlatformVelocity is always zero after Update's platform step, so this clears any
			// air drift gathered before the jump.
			movement.inAirVelocity = lastPlatformVelocity;

			// Reaches every component on this object: this class's DidJump sets the jump state,
			// and ControllerAnimation plays the jump clips and sound.
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}

	}
	
	void ApplyGravity ()
	{
		bool jumpButton = Input.GetButton("Jump") || Input.GetKey(KeyCode.UpArrow);
		if(!canControl)
		{
			jumpButton = false;
		}

		// The apex is the first frame of a jump whose vertical speed is no longer positive.
		if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0) 
		{
			jump.reachedApex = true;
		}
		
		if (controller.isGrounded)
		{
			// A constant small downward speed while grounded keeps the controller pressed to the
			// ground so isGrounded stays true next frame.
			movement.verticalSpeed = -movement.gravity * Time.deltaTime;
			jump.canDoubleJump = false;
		}
		else
		{
			movement.verticalSpeed -= movement.gravity * Time.deltaTime;
		}
		// Caps the fall speed; with gravity 20 the cap of -10 is reached after 0.5 s of falling.
		movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);

	}
	
	/// <summary>
	/// Uses v = sqrt(2gh); height 1 with gravity 20 gives sqrt(40) ≈ 6.32 units/s.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{
		return Mathf.Sqrt (2 * targetJumpHeight * movement.gravity);
	}
	
	public bool IsJumping ()
	{
		return jump.jumping;
	}
	
	bool IsDoubleJumping ()
	{
		return jump.doubleJumping;
	}
	
	bool canDoubleJump()
	{
		return jump.canDoubleJump;
	}
	
	bool IsTouchingCeiling ()
	{
		return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
	}
	
	
	
	Vector3 GetDirection ()
	{
		return movement.direction;
	}
	
	public Vector3 GetDirection2()
	{
		return movement.direction;
	}

	public float GetHangTime()
	{
		return movement.hangTime;
	}
	
	void DidJump()
	{
		jump.jumping = true;
		jump.reachedApex = false;
		jump.lastTime = Time.time;
		jump.lastStartHeight = transform.position.y;
		// Clears the buffered press so the same press cannot start a second jump.
		jump.lastButtonTime = -10;
	}
	
	void UpdateEffects ()
	{
		// Emitters are on only while rising during a jump; the child loop runs only when that
		// state changes.
		bool emittersOn = jump.jumping && (movement.verticalSpeed > 0.0);
		if (areEmittersOn != emittersOn)
		{
			areEmittersOn = emittersOn;
			foreach (var emitter in GetComponentsInChildren<ParticleEmitter> ())
				emitter.emit = emittersOn;
		}
	}
	
	/// <summary>
	/// Order each frame: record jump presses, smooth input, gravity, jump, platform carry, Move,
	/// rotation, landing, effects.
	/// </summary>
	void Update ()
	{
		if(!GlobalManager.isPlaying)
			return;

		if(Input.GetButtonDown("Jump") && canControl)
		{
			jump.lastButtonTime = Time.time;
		}

		// GlobalManager.canPlayerJump == 1 is a one-shot jump request from elsewhere, consumed by
		// setting it back to 0.
		if(GlobalManager.canPlayerJump == 1 && canControl)
		{
			jump.lastButtonTime = Time.time;
			canJump = false;
			GlobalManager.canPlayerJump = 0;
		}

		if(canJump || Input.GetKeyDown(KeyCode.UpArrow))
		{
			if(canControl)
			{
				jump.lastButtonTime = Time.time;
				canJump = false;
			}
		}

		UpdateSmoothedMovementDirection();
		
		// Apply gravity
		ApplyGravity ();
		
		// Apply jumping logic
		ApplyJumping ();
		
		// Calculate actual motion
		if (activePlatform != null) 
		{
			// Moves the character by however far its stored point on the platform moved since last
			// frame.
			Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
			Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);

			transform.position = transform.position + moveDistance;
			lastPlatformVelocity = Vector3.zero;
		}
		else 
		{
			lastPlatformVelocity = Vector3.zero;
		}
		
		// Cleared before Move so only a platform hit during this frame's Move is followed next
		// frame.
		activePlatform = null;
		
		Vector3 oldPos = transform.position;
		// Per-second velocity scaled by deltaTime; walking right at 2.8 with verticalSpeed -0.33
		// at 60 fps moves about (0.047, -0.0056, 0) this frame.
		Vector3 currentMovementOffset = movement.direction * movement.speed + new Vector3(0, movement.verticalSpeed, 0) + movement.inAirVelocity;
		
		currentMovementOffset *= Time.deltaTime;
		
		movement.collisionFlags = controller.Move (currentMovementOffset);
		// Measured from the actual displacement after collisions, so it can differ from the
		// requested offset.
		movement.velocity = (transform.position - oldPos)/Time.deltaTime;

		// Moving platforms support
		if (activePlatform != null) 
		{
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
		}
		
		// Rotate the model towards the direction of travel
		if (movement.direction.sqrMagnitude > 0.01 && !Input.GetButton("Fire1"))
		{
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * movement.rotationSmoothing);
		}
		else
		{
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * 100);
		}
		

		// We are in jump mode but just became grounded
		if (controller.isGrounded)
		{
			// On the ground, air drift is dropped; a landing from a jump clears all jump flags and
			// sends DidLand. tempDirection is then just direction times speed, because
			// inAirVelocity is already zero.
			movement.inAirVelocity = Vector3.zero;
			if(jump.jumping || jump.doubleJumping)
			{
				jump.jumping = false;
				jump.doubleJumping = false;
				jump.canDoubleJump = false;
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
				
				Vector3 tempDirection = movement.direction * movement.speed + movement.inAirVelocity;
				if(tempDirection.sqrMagnitude>0.01)
					movement.direction = tempDirection.normalized;

			}
		}
		
		UpdateEffects ();
	}

	
	/// <summary>
	/// Runs once per contact during controller.Move. It updates GlobalManager flags by hit-object
	/// name only when this object is the current target by name, ignores hits made while moving
	/// upward, and takes as platform a surface landed on from above or one pushed against while
	/// moving left.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit) 
	{
		if(GlobalManager.curTarget && GlobalManager.curTarget.name==gameObject.name)
		{
			if(hit.gameObject.name.Contains("Moving"))
				GlobalManager.isCurTargetOnMovingPlatform = true;
			else
				GlobalManager.isCurTargetOnMovingPlatform = false;
		}

		if(GlobalManager.curTarget && GlobalManager.curTarget.name==gameObject.name)
		{
			if(hit.gameObject.name.Contains("Holder"))
				GlobalManager.isCurTargetOnButton = true;
			else
				GlobalManager.isCurTargetOnButton = false;
		}

		if (hit.moveDirection.y > 0.01f) 
		{
			return;
		}

		// Make sure we are really standing on a straight platform
		// Not on the underside of one and not falling down from it either!
		if ((hit.moveDirection.y < -0.9f && hit.normal.y > 0.9f) || (hit.moveDirection.x < -0.9f && hit.normal.x > 0.9f)) 
		{			
			activePlatform = hit.collider.transform;
		}
		
		if(hit.gameObject.name=="ConveyorBelt")
		{

			// Applied once per conveyor hit, so the nudge happens as many times as Move reports
			// that contact.
			transform.position = transform.position + conveyorBeltMovingDistance;
		}
	}

	public void SetConveyorBeltMovingDistance(bool isRightDirection)
	{
		if(isRightDirection)
			conveyorBeltMovingDistance = new Vector3(0.01f, 0, 0);
		else
			conveyorBeltMovingDistance = new Vector3(-0.01f, 0, 0);
	}
	
	public float GetSpeed()
	{
		return movement.speed;
	}
	
	public Vector3 GetVelocity()
	{
		return movement.velocity;
	}
	
	public bool IsMoving()
	{
		return movement.isMoving;
	}
	
	/// <summary>
	/// Taking control away also stops every clip on the Animation component.
	/// </summary>
	void SetCanControl(bool b)
	{
		if(b)
		{
			canControl = b;
		}
		else
		{
			canControl = b;
			GetComponent<Animation>().Stop();
		}
	}
	
	void ChangeWalkSpeed(float s)
	{
		movement.walkSpeed = s;
	}
	
	void ChangeJump(float h)
	{
		jump.height = h;
	}
	
	/// <summary>
	/// Editor callback when the component is added or reset; tags the object as Player.
	/// </summary>
	void Reset () 
	{
		gameObject.tag = "Player";
	}
	
	public void SetControllable (bool controllable)
	{
		canControl = controllable;

	}

	public bool IsGrounded()
	{
		return controller.isGrounded;
	}

	/// <summary>
	/// Runs the input and speed step outside Update; calling it in the same frame applies smoothing
	/// and air drift twice.
	/// </summary>
	public void UpdateSmoothe()
	{
		UpdateSmoothedMovementDirection();
	}

	int GetLeftDirection()
	{
		return 0;
	}
}
