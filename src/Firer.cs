/*
 * When a layer-9 object enters, destroys both objects, plays a sound, spawns an effect 0.8 above,
 * and resets the linked trigger if SetTrigger gave one.
 */
using UnityEngine;

public class Firer : MonoBehaviour {

	public GameObject effect;
	private GameObject trigger;
	private Vector3 offset = new Vector3(0,0.8f,0);

	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == 9){
			// True for any direction below -0.999, so -1 is included.
			if(1 + GlobalManager.curEffectDirection < 0.001){
				if(GlobalManager.curTarget.transform.position.x > transform.position.x){
					return;
				}
			}
			
			if(trigger){
				trigger.SendMessage("ResetButton");
			}
			
			RelationManager<SoundController>.GetInstance().PlaySound(6);
			
			Instantiate(effect, transform.position + offset , Quaternion.identity);
			
			Destroy (other.gameObject, 0);
			Destroy (gameObject, 0);
		}
	}
	
	private void SetTrigger(GameObject t){
		trigger = t;
	}
}
