using UnityEngine;

public class RobotMaterialManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Private, so other scripts can reach it only through SendMessage.
	/// </summary>
	void SetMaterial(Material m){
		gameObject.GetComponent<Renderer>().material = m;
	}
}
