/*
 * Has only an empty Awake, so adding it changes no behaviour.
 */
using UnityEngine;

public class FlyRobotHolder : MonoBehaviour {

	void Awake(){
	}
}
