using UnityEngine;

public partial class GUICameraResize : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	Camera c = GetComponent<Camera>();
	// Screens at about 3:2 get an orthographic size of 320, all others 384. Example: 960x640 gives
	// 1.5, so 320.
	float asp = (float)Screen.width / Screen.height;
	if (Mathf.Abs(asp - 1.5f) < 0.01f) {
		c.orthographicSize = 320;
	} else {
		c.orthographicSize = 384;
	}
	}
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
