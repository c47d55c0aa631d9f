using UnityEngine;


/// <summary>
/// Follows the target with a springy lerp, keeps the view inside the level bounds and lets the
/// player change the distance.
/// </summary>
public class CameraScrolling : MonoBehaviour {
    private Transform target;                             // the target
    private LevelAttributes levelAttributes;
    private Rect levelBounds;

    public GameObject skillButton;

    RigidbodyInterpolation savedInterpolationSetting;

    public float xDeg;
	public float currentDistance;                      // current distance between camera and the target
	public float distance = 15.0f;				       // (See InputController script) Distance away from target. It will be dynamically adjusted depending on level attribute and player's selection
	private float reasonableDistance = 8f;		       // (See InputController script)
	private float springiness = 4;				       // (See InputController script) 
	private bool needToResetSpringiness = true;        // (See InputController script)             	
	private float timeToLerpSpringiness = 3.0f;		   // (See InputController script)        
	
	public int zoomRate = 10;                         // How quickly the camera zooms towards/away from the target using Mouse Scrollwheel
	public float yDeg = 20.0f;                         // Target height
	public float desiredDistance;                      // The distance the camera is attempting to reach
	public float zoomDampening = 1.0f;                // How fast the camera reaches its goal
	public float minDistance = 5.0f;                   // Camera's mininum distance away
	private float maxDistance = 30.0f;                  // Camera's max distance away
	private Quaternion rotation;                       // Camera rotation holder
	private Vector3 zoomPosition;
	private float tmpDistance;
    private float iOSZoomRate = 1.0f;                 

	// Use this for initialization
	void Start () {
        RelationManager<CameraScrolling>.Register(this.GetType().ToString(), this);
        // Starts slow; Update adds 0.004 per frame up to 4, so from 0.5 it takes about 875 frames.
        springiness=0.5f;
	}

    void ResetDistance()
    {
        distance = 6;
    }
	
	void ResetSpringiness()
	{
		springiness = 4.0f;
	}

    //  Calculate the bounds of current level, these values will define when the camera should stop
    //  when it's following the player
    public void SetLevelBounds()
    {
        levelAttributes = LevelAttributes.GetInstance();
        levelBounds = levelAttributes.bounds;
        // Taken as is; clamping to minDistance and maxDistance happens only when zooming.
        distance = GlobalManager.cameraDistanceMax;
    }

	// Set the camera's target and control game play accordingly
    // Target changed by player
	public void SetTarget(Transform newTarget, bool snap) {
		
		// The old target's interpolation is restored before the saved value is overwritten by the
		// new target's.
		if(target)
		{	// if target is not null.
			Rigidbody rigidbody = target.GetComponent<Rigidbody>();
			if (rigidbody) {
				rigidbody.interpolation = savedInterpolationSetting;
			}		
			if(target.gameObject)
			{
				target.gameObject.SendMessage("PlayLeisureAction", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		target = newTarget;
        GlobalManager.curTarget = target;
		if (target)
		{
			Rigidbody rigidbody = target.GetComponent<Rigidbody>();
			if (rigidbody)
			{
				savedInterpolationSetting = rigidbody.interpolation;
				// Interpolate smooths the target between physics steps, which the per-frame follow
				// would otherwise show as jitter.
				rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			}
		}
        
		if (snap) {
			transform.position = GetGoalPosition();
		}

        // The flyer clone leaves the skill buttons as they were; for any other target only the
        // button named like the target stays active. "SkillIcons" must exist.
        if (target && target.gameObject.name!="FlyerRobot(Clone)")
        {
            GameObject skillButtons = GameObject.Find("SkillIcons");

            foreach (Transform skillButton in skillButtons.transform)
            {
                if (target.gameObject.name == skillButton.gameObject.name)
                {
                    NGUITools.SetActive(skillButton.gameObject, true);
                }
                else
                {
                    skillButton.gameObject.SetActiveRecursively(false);
                }
            }
        }
	}

	public void SetTarget (Transform newTarget) {
		SetTarget(newTarget, false);
	}

	// Get the target transform
	public Transform GetTarget() {
		return target;
	}

    void Update()
    {
        //*******************************
        // gradually reset camera's springiness
        //*******************************
        if (springiness < 4.0f)
        {
            springiness += 0.004f;
        }

    }

    void LateUpdate()
    {

       // *******************************
       // camera focus on target
       // *******************************

		Vector3 goalPos=GetGoalPosition();
        ZoomCamera();
		// Runs in LateUpdate so it sees this frame's target movement. At 60 fps and springiness 4
		// the camera covers about 6.7% of the gap per frame.
		transform.position = Vector3.Lerp(transform.position, goalPos, Time.deltaTime * springiness);
    }

    public Vector3 GetGoalPosition()
    {
		// Without a target the current position is returned, so the camera holds still.
		if(!target)return transform.position;
		
		//**************************************************************/
		// camera's behavior when changed targets
		//*************************************************************/
        Transform targetChanged = target;
            
        //  values can be changed according to global value
        float heightOffset = 2;
        float distanceModifier = 1;
        float velocityLookAhead = 0.15f;
        Vector2 maxLookAhead = new Vector2(3,3);

        ////////////////*******/
        //  Calculation
        Vector3 goalPos = target.position + new Vector3(0, heightOffset, -distance * distanceModifier);
        Vector3 velocityDamper = Vector3.zero;
        //  there defines where the camera look as the target moves
        Vector3 look = velocityDamper * velocityLookAhead;
        look.x = Mathf.Clamp(look.x, -maxLookAhead.x, maxLookAhead.x);
        look.y = Mathf.Clamp(look.y, -maxLookAhead.y, maxLookAhead.y);
        look.z = 0; // dont do anything with z, just keep it default
        goalPos+=look;
        
        //*******************/
        //camera boundary fix, from left to rigjt and from top to bottom
        //*******************/

        Vector3 distEvaluation = new Vector3(0,0,0);

        //  If the camera's right hide over the background
        Vector3 origPos = transform.position;
        // The camera is moved to the goal so viewport conversions use that pose; it is put back
        // before returning.
        transform.position = goalPos;

        // The target's depth is used so the corners are measured on the target's plane.
        Vector3 targetViewportPoint = gameObject.GetComponent<Camera>().WorldToViewportPoint(target.transform.position);

        Vector3 rightUpPoint = gameObject.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 1, targetViewportPoint.z));

        // Negative only when the top-right corner passes the bounds. Example: xMax 50 and corner x
        // 53 give -3.
        distEvaluation.x = Mathf.Min(levelBounds.xMax - rightUpPoint.x, 0);
        distEvaluation.y = Mathf.Min(levelBounds.yMax - rightUpPoint.y, 0);

        goalPos+= distEvaluation;

        // Moved again so the bottom-left check sees the corrected pose. If the view is larger than
        // the level, the bottom-left push wins.
        transform.position = goalPos;
        //  If the camera's left hide over the background
        distEvaluation.x = 0;
        distEvaluation.y = 0;
		
        Vector3 leftPoint = gameObject.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 0, targetViewportPoint.z));
        // Positive only when the bottom-left corner is outside xMin or yMin.
        distEvaluation.x = Mathf.Max(levelBounds.xMin - leftPoint.x, 0);
        distEvaluation.y = Mathf.Max(levelBounds.yMin - leftPoint.y, 0);
        goalPos += distEvaluation;

        transform.position = origPos;
        return goalPos;
    }

    public void IncreseDistance()
    {
        // One unit farther per call; DecreseDistance is one unit closer. Both are clamped.
        ChangeCameraDistance(iOSZoomRate);
    }

    public void DecreseDistance()
    {
        ChangeCameraDistance(-iOSZoomRate);
    }

	//  Zoom the camera according to the mouse scrollwheel
	void ZoomCamera()
	{
		if (!GlobalManager.isPlaying || !target)
		{
			return;
		}

		// Get the mouse scroll wheel value
		float scroll = Input.GetAxis("Mouse ScrollWheel");

		// j and k override the wheel with a fixed step every frame they are held.
		if (Input.GetKey("j"))
		{
			scroll =0.03f;
		}
		else if(Input.GetKey("k"))
		{
			scroll =-0.03f;
		}

        // Set the new goal distance triggered by the zoom
        if (scroll != 0.0f)
        {
            // Sign is flipped so scrolling up moves the camera closer.
            ChangeCameraDistance(-scroll);
        }

	}

	void ChangeCameraDistance(float changeRate)
	{
		// With the default fields the distance stays within 5 to 30.
		distance = Mathf.Clamp(distance+ changeRate, minDistance, maxDistance);
		return;
	}
	
}
