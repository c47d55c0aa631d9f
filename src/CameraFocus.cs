/*
 * Builds the list of selectable robots from the children of the "Robots" object and lets the
 * player choose which one the camera follows and controls: by left click on robotLayer, by tab
 * cycling or by icon name. GenerateRobotsAndNames fills targets, buttonNames and
 * buttonNamesAndIndex in child order, so the value stored under a name is that robot's index in
 * targets. canSelectRobot gates every switch path; it turns false while targets are rebuilt and
 * true only when DelaySetRobotState finishes. Every switch ends in SwitchTarget, which moves
 * control from the camera's current target to the new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CameraScrolling))]
public class CameraFocus : MonoBehaviour {
	public GameObject robot;							// what the camera focus on
	public GameObject selectedArrow;
    public GameObject spawnPoint;
	public List<Transform> targets;                    // targets
	public Material[] targetMaterials;                // what the target(arrow) will look like
	
	private int selected;                              // current selected target
	public GameObject indicator;
	private Ray inputRay;
	private RaycastHit hitInfo;
    /// <summary>
    /// Index in targets of the followed robot; SwitchTarget sets it and SwitchTargetByTab advances
    /// it.
    /// </summary>
    private int curRobotIndex;
    private int robotLayer=10;

    private ArrayList buttonNames = new ArrayList();
    private Hashtable buttonNamesAndIndex = new Hashtable();

	private bool canSelectRobot=true;

    void Start()
    {
        // Registered under the full type name so other scripts can reach this instance through
        // RelationManager.
        RelationManager<CameraFocus>.Register(this.GetType().ToString(), this);
    }

	// Set up targets for the camera
	void SetupTargets () {
        // Targets must be rebuilt before the camera is pointed at targets[0], which throws if
        // "Robots" has no children.
        GenerateRobotsAndNames();
        RelationManager<CameraScrolling>.GetInstance().SetLevelBounds();
        RelationManager<CameraScrolling>.GetInstance().SetTarget(targets[0]);
	}

    private void GenerateRobotsAndNames()
    {
        // Blocks every switch path until DelaySetRobotState sets this back to true.
        canSelectRobot = false;
        targets.Clear();
        buttonNames.Clear();
        buttonNamesAndIndex.Clear();
        GlobalManager.isRobotsReachDestination.Clear();

        int robotNum = 0;
        GameObject Robots =GameObject.Find("Robots");
        GameObject targetRobotGameObject=null;

        // Every robot starts uncontrollable; only the first child is handed control later, by the
        // coroutine.
        foreach (Transform robot in Robots.transform)
        {
            targets.Add(robot.transform);
            if(robotNum==0)
            {
                targetRobotGameObject=robot.gameObject;
            }
            robot.SendMessage("SetControllable", false, SendMessageOptions.DontRequireReceiver);
            buttonNames.Add(robot.gameObject.name);
            // Hashtable.Add throws on a duplicate key, so sibling robots need distinct names.
            buttonNamesAndIndex.Add(robot.gameObject.name,robotNum);
            GlobalManager.isRobotsReachDestination.Add(robot.name,false);
            robotNum++;
        }
        StartCoroutine(DelaySetRobotState(targetRobotGameObject, true, 3.0f));

        GlobalManager.curLevelRobotsNum = robotNum;

        GameObject RobotIcons = GameObject.Find("RobotIcons");
        // Slot positions are captured before any icon moves, so the icons that match robots are
        // packed into the first slots in child order.
        List<Vector3> RobotIconPos = new List<Vector3>();
        foreach (Transform robotIcon in RobotIcons.transform)
        {
            RobotIconPos.Add(robotIcon.position);
        }

        int robotIconNum=0;
        foreach (Transform robotIcon in RobotIcons.transform)
        {
            if(buttonNames.Contains(robotIcon.gameObject.name))
            {
                NGUITools.SetActive(robotIcon.gameObject,true);
                if (robotIconNum < RobotIconPos.Count - 1)
                {
                    // When the current slot and the next share an x position within 0.01, the
                    // current slot is skipped: with slot x values 0, 0, 2, the first matching icon
                    // lands in slot 1 and the next in slot 2.
                    if (Mathf.Abs(RobotIconPos[robotIconNum].x - RobotIconPos[robotIconNum + 1].x) < 0.01f)
                    {
                        robotIconNum++;
                    }
                }
                robotIcon.position = RobotIconPos[robotIconNum];
                robotIconNum++;
            }
            else
            {
                NGUITools.SetActive(robotIcon.gameObject,false);
            }
        }

        if(RobotIcons.GetComponent<UITable>())
        {
            // Lets an attached UITable lay out the icons that were just activated.
            RobotIcons.GetComponent<UITable>().Reposition();
        }

    }

    IEnumerator DelaySetRobotState(GameObject robot, bool canControl, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        // Read after the wait; CameraScrolling.SetTarget stores it, and a null value throws on the
        // next line.
        Transform curT = GlobalManager.curTarget;
        bool canSetCurTarget = true;
        // Fly robots are checked through FlyRobotController2D and all others through Controller2D.
        // If the current target already has control, the first robot stays uncontrollable.
        if (curT.gameObject.name.Contains("Fly"))
        {
            FlyRobotController2D flyScript = curT.GetComponent<FlyRobotController2D>();
            if (flyScript)
            {
                canSetCurTarget = !flyScript.canControl;
            }
        }
        else
        {
            Controller2D controller2DScript = curT.gameObject.GetComponent<Controller2D>();
            if (controller2DScript)
            {
                canSetCurTarget = !controller2DScript.canControl;
            }
        }

        if (robot && canSetCurTarget )
        {
			robot.SendMessage("SetControllable", canControl, SendMessageOptions.DontRequireReceiver);
        }

        GameObject RobotIcons = GameObject.Find("RobotIcons");
        int onScrennRobotIconNum=0;
        foreach (Transform robotIcon in RobotIcons.transform)
        {
            if(buttonNames.Contains(robotIcon.gameObject.name))
            {
                NGUITools.SetActive(robotIcon.gameObject,true);
                onScrennRobotIconNum++;
            }
        }

        // Switching is allowed again only from this point on.
        canSelectRobot=true;
        RelationManager<SoundController>.GetInstance().PlayGameBGM();
    }


    public void SetCanSelectRobt(bool b)
    {
		canSelectRobot=b;
    }

	void Update () {
        TouchesProcess();
	}
	
	// used by tab key
	public void SwitchTargetByTab() {
        
        if(!canSelectRobot)
        {
            return;
        }

                // Wraps to 0 after the last target: with 3 targets, index 2 goes to 0.
                if (curRobotIndex < targets.Count-1)
                {
                    curRobotIndex++;
                }
                else
                {
                    curRobotIndex = 0;
                }
                SetTargetByIndex(curRobotIndex);
	}
	
	// the actual switch function.
	void SwitchTarget(GameObject touchedTarget) {
			Transform cur = RelationManager<CameraScrolling>.GetInstance().GetTarget();
			// Touching the robot already followed does nothing, so control is never toggled off
			// and on for the same robot.
			if (touchedTarget != cur.gameObject ) {
				cur.SendMessage("SetControllable", false, SendMessageOptions.DontRequireReceiver);
				touchedTarget.SendMessage("SetControllable", true, SendMessageOptions.DontRequireReceiver);
				// IndexOf gives -1 for an object not in targets, and SwitchTargetByTab then
				// advances that to 0.
				curRobotIndex = targets.IndexOf(touchedTarget.transform);
				RelationManager<CameraScrolling>.GetInstance().SetTarget(touchedTarget.transform);
				
				Vector3 arrowPosition = touchedTarget.transform.position;
				arrowPosition.y += 3;
				selectedArrow.transform.position = arrowPosition;
			}
	}

	void SetTargetByIndex (int idx)
	{
        SwitchTarget(targets[idx].gameObject);
	}

    public void SetTargetByName(string n)
    {
        if (!canSelectRobot)
        {
            return;
        }
        // An unknown name gives null from the Hashtable and the int cast then throws, so n must be
        // a robot name from the last rebuild.
        if (targets[(int)buttonNamesAndIndex[n]] != null)
        {
            SwitchTarget(targets[(int)buttonNamesAndIndex[n]].gameObject);
        }

    }

	void TouchesProcess() 
	{
			if (Input.GetMouseButtonDown(0)) {
				inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);                
                // A click switches robots only when selection is enabled and the ray hits
                // something on robotLayer within 1000 units.
                if (canSelectRobot && Physics.Raycast(inputRay, out hitInfo, 1000) && hitInfo.collider.gameObject.layer == robotLayer)
                {
                    Controller2D curCo2DScript = RelationManager<CameraScrolling>.GetInstance().GetTarget().GetComponent<Controller2D>();
                    // The click is ignored while the followed robot is moving or has no
                    // Controller2D.
                    if (curCo2DScript && !curCo2DScript.IsMoving())
                    {
                        RelationManager<SoundController>.GetInstance().PlaySound(23);
                        SwitchTarget(hitInfo.collider.gameObject);
                        // Turning the indicator off and then on in the same frame re-runs its
                        // disable and enable handlers.
                        indicator.active = false;
                        indicator.active = true;
                    }
                }
            }
	}
}
