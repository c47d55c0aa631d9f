/*
 * On any trigger contact, sends TransformBody to the touching object and removes itself after 0.5
 * s.
 */
using UnityEngine;

public class Badge : MonoBehaviour {

		// Use this for initialization
		void Start () {
		
		}
		
		void OnTriggerEnter( Collider other ){

			Debug.Log("name " + other.gameObject.name);
				other.gameObject.SendMessage("TransformBody");
				Destroy( gameObject , 0.5f);
				
		}
}
