/*
 * Destroys layer-9 objects that enter this trigger and spawns an effect here. The hit is skipped
 * when direction is -1 and the current target is to its right.
 */
using UnityEngine;

public class BoxIron : MonoBehaviour {
	public GameObject effect;
	void OnTriggerEnter (Collider other){

		if(other.gameObject.layer == 9){
			if(GlobalManager.curEffectDirection == -1){
				if(GlobalManager.curTarget.transform.position.x > transform.position.x){
					return;
				}
			}
			Instantiate(effect, transform.position, Quaternion.identity);
			Destroy (other.gameObject, 0);

		}
	}
}
