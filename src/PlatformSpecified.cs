/*
 * Checks at Start whether the app runs on an iPhone or Android player.
 */
using UnityEngine;

public class PlatformSpecified : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		if(Application.platform == RuntimePlatform.IPhonePlayer || 
		   Application.platform == RuntimePlatform.Android)
		{
			
		}
	}
}
