/*
 * Sends isRightDirection through SetConveyorBeltMovingDistance to each layer-10 object that
 * enters.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour {
	public bool isRightDirection = true;

	void OnTriggerEnter(Collider other) {

		if(other.gameObject.layer == 10){

			other.gameObject.SendMessage("SetConveyorBeltMovingDistance",isRightDirection);
		}
		
	}

}
