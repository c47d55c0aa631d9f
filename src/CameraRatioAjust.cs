/*
 * When enable is set, Awake scales the camera's orthographic size by the height-to-width ratio
 * divided by 0.75. A 1920 by 1080 screen gives 0.5625 / 0.75 = 0.75, so a size of 5 becomes 3.75.
 */
using UnityEngine;

public class CameraRatioAjust : MonoBehaviour {
    public bool enable;

    float h;
	float w;
    float ortho;
	// Use this for initialization
	void Awake () {
        if (enable)
        {
            h = Screen.height;
            w = Screen.width;
            float curScreenAspectratio = h / w;
            float origScreenAspectratio = 0.75f;
            float aspectChangeRatio = curScreenAspectratio / origScreenAspectratio;

            ortho = GetComponent<Camera>().orthographicSize;

            GetComponent<Camera>().orthographicSize = ortho * aspectChangeRatio;
        }
    }

    void Start()
    {

    }
	// Update is called once per frame
	void Update () {
    }

}
