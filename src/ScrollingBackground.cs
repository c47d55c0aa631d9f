using UnityEngine;

public class ScrollingBackground : MonoBehaviour {

    public Vector2 scrollSpeed;			  // Scroll speed adjusting variable
    public GameObject followCamera;       // What to follow
    private Rect levelBounds;             // Level boundaries
    private Transform ctransform;         // Follow camera's transform
	// Use this for initialization
	void Start () 
    {
        // An object named frontPlaneDown destroys its parent, and with it itself, at start.
        if(gameObject.name=="frontPlaneDown")
        {
            Destroy(transform.parent.gameObject);
        }

        followCamera = GameObject.Find("FollowCamera");
        ctransform = followCamera.transform;
        levelBounds = LevelAttributes.GetInstance().bounds;
	}
    
	// Update is called once per frame
	void Update ()
    {
        if (!ctransform) return;
        // Offset is camera position over four times the level size. Example: width 100 and camera
        // x 50 give 0.125. A zero-size level divides by zero.
        scrollSpeed = new
        Vector2(ctransform.position.x / (levelBounds.width * 4),
                    ctransform.position.y / (levelBounds.height * 4));

        GetComponent<Renderer>().material.mainTextureOffset = scrollSpeed;
	}
}
