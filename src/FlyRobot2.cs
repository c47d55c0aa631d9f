using UnityEngine;

public class FlyRobot2 : MonoBehaviour {
    
    public GameObject effectPrefab;                     // the gameobject to be instantiated
    public GameObject flyerGO;                          // flyer robot to fire
    public Transform effectTransform;                   // a transform serves as the position hint of instantiation
    private FlyRobotController2D controller;                    // in charge of the input of current robot


	// Use this for initialization
	void Start () {
		controller = GetComponent("FlyRobotController2D") as FlyRobotController2D;
		
	}
	
	void FireEffect() {
        if(!controller.canControl)
        {
            return;
        }

        // Only an x of exactly 1 or -1 changes the flag; any other value keeps the last one.
        if(controller.GetDirection2().x==1)
        {
            GlobalManager.isOppositeFlying = false;
        }
        else if(controller.GetDirection2().x==-1)
        {
            GlobalManager.isOppositeFlying = true;
        }
        // Each call turns gravity on and adds 3 units/s upward in local space, so repeated calls
        // are hops.
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 3, 0), ForceMode.VelocityChange);
	}

    /// <summary>
    /// flyerGO must be set before this runs; the order matches FlyRobot.SwitchPosition.
    /// </summary>
    void SwitchPosition()
    {
        GlobalManager.isOppositeFlying = false;
        GlobalManager.curDirection = 0;
        transform.position = flyerGO.transform.position + new Vector3(0, 0.1f, 0);
        Camera.main.SendMessage("SwitchTarget", gameObject);
        Destroy(flyerGO, 0);
    }

}
