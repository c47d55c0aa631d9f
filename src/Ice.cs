/*
 * Spawns ice blocks beside the robot, at most five per robot, and locks control briefly after each
 * one. FireEffect refuses with a sound when the robot is frozen, jumping, out of blocks or
 * uncontrollable. Otherwise it spawns a block, lowers the count, reports the count to
 * InputController's skill slot 0 and schedules ResetFroze after freezeTime. ResetFroze clears the
 * freeze and returns control only if this robot is still the current target.
 */
using UnityEngine;

public class Ice : MonoBehaviour {

    public GameObject effectPrefab;                                 // The gameobject to be instantiated
    public Transform effectTransform;                               // Position hint
    private ControllerAnimation animationCtrl;
    private Controller2D controller;                                // In charge of the input
    private bool isfroze;                                           // Indicate whether this skill has been used
    private float freezeTime = .8f ;                                // The time for froze
    private int iceAvailableNum = 5;                                // Max number of ice blocks
    private float lastIceBolckY = 1000;                             // The last ice block of ice blocks
    // Use this for initialization
    void Start () {
        controller = GetComponent("Controller2D") as Controller2D;
        animationCtrl = GetComponent<ControllerAnimation>();
	}
	
    // Fire the gameobject, when this function invoked
	void FireEffect() {

        if (isfroze || controller.IsJumping() || iceAvailableNum <= 0 || !controller.canControl)
        {
            RelationManager<SoundController>.GetInstance().PlaySound(5);
                return;
        }
         
        // The block goes 1.3 units in the facing x direction and 0.8 units up: a hint at (2, 0, 0)
        // facing -1 gives (0.7, 0.8, 0).
        Vector3 instantiatePos = new Vector3(effectTransform.position.x + controller.GetDirection2().x * 1.3f, effectTransform.position.y + 0.8f, effectTransform.position.z);
        
        RelationManager<SoundController>.GetInstance().PlaySound(4);
        GameObject effectGO = (GameObject)Instantiate(effectPrefab,
                                                        instantiatePos,
                                                        Quaternion.identity);
        effectGO.transform.rotation = Quaternion.Euler(new Vector3(-90f, 0, 0));

        // The holder object must exist in the scene; otherwise Find returns null and this line
        // throws.
        effectGO.transform.parent = GameObject.Find("EffectObjectsHolder").transform;

        iceAvailableNum--;
        GetComponent<Animation>().Play("magic");
        animationCtrl.hasPlayAttackAnimation = true;
        controller.SetControllable(false);
        lastIceBolckY = instantiatePos.y;
        isfroze = true;
        RelationManager<InputController>.GetInstance("InputController").SetSkillNum(0, iceAvailableNum);
        Invoke("ResetFroze", freezeTime);
        return;

	}

    void ResetFroze()
    {
        isfroze = false;
        animationCtrl.hasPlayAttackAnimation = false;
        // The check compares names, so control comes back only if the player has not switched to
        // another robot during the freeze.
        if (GlobalManager.curTarget && GlobalManager.curTarget.name == gameObject.name)
        {
            controller.SetControllable(true);
        }
    }
}
