/*
 * Moves armJoint to the given x while keeping its own y and z.
 */
using UnityEngine;

public class TentacleRobotArm : MonoBehaviour
{
	public GameObject armJoint; 

	void Start ()
	{
	}

	public void MoveArmJoint(Vector3 pos){
		armJoint.transform.position = new Vector3(pos.x, armJoint.transform.position.y , armJoint.transform.position.z);
	}
}
