/*
 * Launches a flyer from this robot and later brings the robot back to where the flyer is. When the
 * robot has control, FireEffect hides it and spawns effectPrefab at its position, using the
 * prefab's rotation or its inverse when the facing x is -1. It then tells the flyer its origin
 * robot, has the main camera follow the flyer and gives it a small upward nudge. SwitchPosition
 * needs the flyerGO from that call; it moves the robot just above the flyer, returns camera focus
 * to the robot and destroys the flyer.
 */
using UnityEngine;

public class FlyRobot : MonoBehaviour {

    public GameObject effectPrefab;                     // the gameobject to be instantiated
    public GameObject flyerGO;                          // flyer robot to fire
    public Transform effectTransform;                   // a transform serves as the position hint of instantiation
    private Controller2D controller;                    // in charge of the input of current robot


	// Use this for initialization
	void Start () {
		controller = GetComponent("Controller2D") as Controller2D;
	}
	
	void FireEffect() {
        if(!controller.canControl)
        {
            return;
        }
        gameObject.SetActiveRecursively(false);

        if (controller.GetDirection2().x!=-1)
        {
            flyerGO = Instantiate(effectPrefab,
                                                     gameObject.transform.position,
                                                     effectPrefab.transform.rotation) as GameObject;
        }
        else
        {
            flyerGO = Instantiate(effectPrefab,
                                         gameObject.transform.position,
                                         Quaternion.Inverse(effectPrefab.transform.rotation)) as GameObject;
            // A left-facing launch sets the shared flag, and SwitchPosition clears it.
            GlobalManager.isOppositeFlying = true;
        }

        flyerGO.BroadcastMessage("SetOrigRobot", gameObject);

        Camera.main.SendMessage("SwitchTarget", flyerGO);

        flyerGO.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0.01f, 0), ForceMode.VelocityChange);

        GetComponent<Animation>().Play("attack");
    }

    void SwitchPosition()
    {
        GlobalManager.isOppositeFlying = false;
        GlobalManager.curDirection = 0;
        transform.position = flyerGO.transform.position + new Vector3(0, 0.1f, 0);
        Camera.main.SendMessage("SwitchTarget", gameObject);
        Destroy(flyerGO,0);
    }
    
}
