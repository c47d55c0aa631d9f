/*
 * Once a Player-tagged object enters, the renderer blinks every 0.2 s and the object is destroyed
 * after 1.8 s.
 */
using UnityEngine;

public class BreakroadTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Player"){
			InvokeRepeating("ToggleActive",0.2f,0.2f);
			Invoke("SelfDestory",1.8f);
		}
	}
	
	void SelfDestory(){
		Destroy(gameObject);
	}
	
	void ToggleActive(){
		GetComponent<Renderer>().enabled = ! GetComponent<Renderer>().enabled;
	}
}
