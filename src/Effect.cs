using UnityEngine;

public class Effect : MonoBehaviour
{
    public GameObject effectPrefab;                                 // Object to instantiate
    public Transform effectTransform;                               // Where the effect will happen
    private Controller2D controller;                                 // The controller script of current robot


	// Use this for initialization
	void Start () {
        controller = GetComponent("Controller2D") as Controller2D;
	}
	
    // Fire the instantiated effect objects
    void FireEffect() {
        // Needs an Animation component with a clip named "attack"; nothing else happens on fire.
        GetComponent<Animation>().Play("attack");
        return;
    }

}
