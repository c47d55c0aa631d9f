/*
 * The claw hides its renderers for its first 0.5 s, matching the delay before TentacleRobot's
 * outward tween. Once shown, it carries objects tagged breakableTag that it touches. Each is
 * parented to the claw with gravity switched off, so it moves with the claw until the claw is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TentacleRobotClaw : MonoBehaviour
{
	public float armLength = 1;
	public GameObject armJoint; //this is our second object that we want the arm piece to follow
	
	List<GameObject> catchedGameObjects = new List<GameObject>();

	private Vector3 startPos;
	private Vector3 curPos;

	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] normals;

	IEnumerator Start ()
	{
		startPos = transform.position;
		curPos = transform.position;

		ShowHideObjects(gameObject, false);
		yield return new WaitForSeconds(0.5f);
		WaitAndShowClaw();
	}

	void WaitAndShowClaw()
	{
		ShowHideObjects(gameObject, true);
	}
	
	void OnTriggerEnter(Collider other ){
		if(other.gameObject.tag == "breakableTag"){
			GameObject catchedGameObject = other.gameObject;
			// An object that enters twice is listed twice; OnDestroy just resets it twice.
			catchedGameObjects.Add(catchedGameObject);
			catchedGameObject.transform.parent = transform;
			//关掉物体重力让物体飞起来
			catchedGameObject.GetComponent<Rigidbody>().useGravity = false;
		}
	}

	/// <summary>
	/// When the claw goes, each caught object regains gravity and is detached.
	/// </summary>
	void OnDestroy()
	{
		foreach(GameObject catchedGameObject in catchedGameObjects)
		if(catchedGameObject)
		{
			catchedGameObject.GetComponent<Rigidbody>().useGravity = true;
			catchedGameObject.transform.parent = null;
		}
	}
	
	void Update ()
	{
		curPos = transform.position;
	}

	void ShowHideObjects(GameObject obj, bool isShowHide){
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer r in renderers)
		{
			r.enabled = isShowHide;
		}
	}
}
