using UnityEngine;

public class RepeatTexture : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
		// Tiling follows object scale, so a quad scaled 4 by 2 repeats its texture 4 times across
		// and 2 down. Reading material gives this renderer its own material copy.
		Vector2 scale = GetComponent<Renderer>().material.mainTextureScale;
		scale.x = transform.localScale.x;
		scale.y = transform.localScale.y;
		GetComponent<Renderer>().material.mainTextureScale = scale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
