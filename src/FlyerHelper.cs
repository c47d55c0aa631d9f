/*
 * On any trigger entry, gives the followed target's Rigidbody a small upward velocity change, if
 * the target has one.
 */
using UnityEngine;

public class FlyerHelper : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	    	
	}

    void OnTriggerEnter(Collider other)
    {
        if (GlobalManager.curTarget && GlobalManager.curTarget.GetComponent<Rigidbody>())
        {
            GlobalManager.curTarget.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0.01f, 0), ForceMode.VelocityChange);
        }
    }
}
