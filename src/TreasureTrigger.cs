/*
 * A spinning pickup that replaces the first robot touching it with a new robot built from
 * targetRobot. On entry it destroys the star effect and the old robot, spawns a tinted 2 s effect
 * that follows the new robot, and parents the new robot under Robots. ReSetup, run through Invoke,
 * then refocuses the camera on the new robot. Control stays off for one second until PostProcess
 * restores it and removes the pickup.
 */
using UnityEngine;

public class TreasureTrigger : MonoBehaviour {
	public GameObject targetRobot;
	public GameObject effectSelfPrefab;
	public GameObject effectRobotPrefab;
	public Color effectColor;

	private bool hasTreasured = false;
	private Transform selfTransform ;
	private GameObject _selfEffect;
	private string newRobotName;
	private float lastSoundTime;
	
	private void Start(){
		selfTransform = transform;
		_selfEffect = (GameObject)Instantiate (effectSelfPrefab, transform.position + new Vector3(0,0.2f,0), effectSelfPrefab.transform.rotation );
		// The star is tinted with effectColor through the material's _TintColor property.
		_selfEffect.GetComponent<Renderer>().material.SetColor("_TintColor",effectColor);
	}

	private void Update(){
		selfTransform.Rotate( Vector3.forward );
	}
	
	private void OnTriggerEnter( Collider other ){
		if( other.gameObject.tag == "Player" && other.gameObject.name.Contains("Robot") ){
			// hasTreasured makes the swap happen only once, even if several robots touch the
			// pickup.
			if( hasTreasured ){
				return;
				}
			hasTreasured = true;
			// Sound
			if( Time.time - lastSoundTime >= 1 ){
				RelationManager<SoundController>.GetInstance().PlaySound(12);
				lastSoundTime = Time.time;
			}


			RelationManager<CameraFocus>.GetInstance().SetCanSelectRobt(false);

			// Destroy the star
			Destroy( _selfEffect );
			// Create a new Robot to replace the old one
			Transform oldTarget = other.gameObject.transform;
			GameObject newEffect = (GameObject)Instantiate(effectRobotPrefab, other.gameObject.transform.position + new Vector3(0,0.8f,-1), effectRobotPrefab.transform.rotation );
			newEffect.GetComponent<Renderer>().material.SetColor("_TintColor", effectColor);
			Destroy( newEffect, 2);
			// destroy the old Robot
			Destroy( other.gameObject );
			GlobalManager.curTarget.SendMessage("SetControllable",false);

			GameObject newTarget = (GameObject)Instantiate( targetRobot, oldTarget.position, oldTarget.rotation );
			newRobotName = targetRobot.name;
			// The new robot takes the prefab's name, which SetTargetByName later uses to select
			// it.
			newTarget.name = newRobotName;
			newTarget.transform.parent = GameObject.Find("Robots").transform;
			newEffect.SendMessage("SetTarget",newTarget.transform);
			Invoke("ReSetup",0);

			GetComponent<Renderer>().enabled = false;
		}	
	}
	
	private void ReSetup(){
		GameObject.Find("FollowCamera").SendMessage("SetupTargets");
		RelationManager<CameraFocus>.GetInstance().SetCanSelectRobt(true);
		RelationManager<CameraFocus>.GetInstance().SetTargetByName(newRobotName);
		// Applied to the target chosen just above, keeping it uncontrollable until PostProcess
		// runs a second later.
		GlobalManager.curTarget.SendMessage("SetControllable",false);
		Invoke("PostProcess",1);	
	}
	
	private void PostProcess(){
		GlobalManager.curTarget.SendMessage("SetControllable",true);
		Destroy( gameObject ,0);
	}
}
