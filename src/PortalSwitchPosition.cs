/*
 * A spinning, pulsing portal that moves the player robot that enters it to a target position given
 * by the registered Portal manager. Rotation and teleporting both depend on canSwitchPosition.
 */
using UnityEngine;

public class PortalSwitchPosition : MonoBehaviour
{
	public GameObject fxPortal;
	
	private Transform selfTransform;
	private bool canSwitchPosition = true;
	
	// Use this for initialization
	void Start ()
	{
		selfTransform = transform;

		iTween.ScaleBy(gameObject,iTween.Hash("x",1.2f,"y",1.2f,"z",1.2f,
		                                      "time", 1.0f, "looptype", iTween.LoopType.pingPong,
		                                      "easetype",iTween.EaseType.linear));
		                                   
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(canSwitchPosition){
			selfTransform.Rotate(Vector3.up * 0.5f);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player" && 
		   other.gameObject.name.Contains("Robot") &&
		   canSwitchPosition)
		{
			// With fewer than two portals there is no target, so entry does nothing.
			if (RelationManager<Portal>.GetInstance().GetPortalsCount() < 2)
			{
				return;
			}
			RelationManager<SoundController>.GetInstance().PlaySound(8);
			other.gameObject.transform.position = RelationManager<Portal>.GetInstance().GetTargetPortalPosition(gameObject.name);
		}
	}
	
	void ResetFlag(){
		canSwitchPosition = true;
	}
	
	/// <summary>
	/// Switches the portal off for 2 s: it stops spinning and ignores entries until ResetFlag runs.
	/// </summary>
	void DisablePortal(){
		canSwitchPosition = false;
		Invoke("ResetFlag", 2);
	}
	
	public void SetFXOff(){
		fxPortal.gameObject.SetActive(false);
	}
}
