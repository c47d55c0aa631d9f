/*
 * A pickup robot that loops a random clip of its own every 6 s after a 2 s start. When a robot on
 * layer 10 enters, it locks that robot's control and snaps it to this position. It applies one
 * random change, pulses its scale and hides its render. After 3 s it returns control, disables its
 * collider and destroys itself 8 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class WireRobot : MonoBehaviour
{
	public Transform changeEffect;
	public GameObject robotRender;
	public GameObject petPrefab;
   
	private GameObject lastTriggerRobot;
	private List<AnimationState> anims;

	private int maxChangeIdx = 5;
	
	// Use this for initialization
	void Start () {
		anims = new List<AnimationState>();
		foreach (AnimationState state in GetComponent<Animation>()) {
			anims.Add(state);
		}
		
		InvokeRepeating("PlayRandomAnim", 2, 6);
	}
	
	void PlayRandomAnim() {
		// Random.Range with ints excludes anims.Count, so every clip can be chosen.
		GetComponent<Animation>().Play(anims[Random.Range(0, anims.Count)].name);
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == 10 && other.gameObject.name.Contains("Robot") ) {
			GetComponent<AudioSource>().Play();
			
			changeEffect.SendMessage("StartEffect");
			lastTriggerRobot = other.gameObject;
			
			if(lastTriggerRobot)
			{
				lastTriggerRobot.SendMessage("SetCanControl", false);
				// maxChangeIdx is exclusive, so the index is 0 to 4 and every case of ChangeAttr
				// can occur.
				ChangeAttr(Random.Range(0,maxChangeIdx), lastTriggerRobot);

				Invoke("OnTriggerComplete", 3);

				iTween.ScaleTo(gameObject,iTween.Hash("scale", new Vector3(1.4f,1.4f,1.4f),
				                                      "time", 0.04f, "easetype", "linear"));
				// The shrink back starts at 0.06 s, just after the 0.04 s grow, and
				// OnEffectComplete hides the render when it ends.
				iTween.ScaleTo(gameObject,iTween.Hash("scale", Vector3.one,
				                                      "time", 0.2f, "easetype", "linear", "delay", 0.06f, "oncomplete", "OnEffectComplete"));
				
				lastTriggerRobot.transform.position = transform.position;
			}
		}
	}

	void OnEffectComplete()
	{
		robotRender.GetComponent<Renderer>().enabled = false;
	}

	void OnTriggerComplete()
	{
		if(lastTriggerRobot)
		{
			lastTriggerRobot.SendMessage("SetCanControl", true);
		}
		GetComponent<Collider>().enabled = false;

		Destroy(gameObject, 8);
	}

	void ChangeAttr(int idx,GameObject robot){
		switch(idx){
		case 0 :
			// Random.Range(-10, 10) gives -10..9, and Mathf.Sign returns 1 for 0. So ten values
			// give scale 0.6 and ten give 1.4.
			robot.transform.localScale = Vector3.one - Mathf.Sign(Random.Range(-10, 10)) * new Vector3(0.4f, 0.4f, 0.4f);
			break;
		case 1 :
			robot.SendMessage("ChangeWalkSpeed", 5.0f);
			break;
		case 2 :
			robot.SendMessage("ChangeWalkSpeed", 0.4f);
			break;
		case 3 :
			robot.SendMessage("ChangeJump", 6.0f);
			break;
		case 4:
			GameObject pet = Instantiate(petPrefab, transform.position, Quaternion.identity) as GameObject;
			pet.SendMessage("SetTarget", robot.transform);
			
			break;
		}
	}
}
