using UnityEngine;

public class FireBall : MonoBehaviour
{
    public GameObject effectPrefab;                                 // Object to instantiate
    public Transform effectTransform;                               // Where the effect will happen
    private Controller2D controller;                                 // The controller script of current robot
    private bool isfroze;                                            // The state to indicate whether this robot is in the "attack" animation
    private float freezeTime = 1.2f; 
    private ControllerAnimation animationCtrl;                     // The control script of current the play animation, it controlls current animation and plays the correct animation if state changed
    private AnimationEvent animationDoneCallBack;

    // Use this for initialization
    void Start ()
    {
        controller = GetComponent("Controller2D") as Controller2D;
        animationCtrl = GetComponent<ControllerAnimation>();
    }

    private void FireFinish(AnimationEvent e)
    {
        D.I("animation finished");
    }

    // Fire the instantiated effect objects
    void FireEffect()
    {
        // Ignored while frozen, jumping or uncontrollable, which allows one shot per freeze
        // window.
        if (isfroze || controller.IsJumping()||!controller.canControl)
        {
            return;
        }

        //  Make the animation playing stable
        GetComponent<Animation>().CrossFade("idle");
        isfroze = true;

        RelationManager<SoundController>.GetInstance().PlaySound(7);

        // Offset is half the facing x, negated: facing x 1 spawns 0.5 units toward -x.
        Vector3 instantiatePos= effectTransform.position + new Vector3(-controller.GetDirection2().x / 2, 0, 0);


        Instantiate(effectPrefab, instantiatePos, Quaternion.identity);

        // Stored with the same sign as the spawn offset.
        GlobalManager.curEffectDirection = -controller.GetDirection2().x;
        GetComponent<Animation>().Play("attack");
        // The robot stays locked until ResetFroze runs 1.2 s later.
        controller.SetControllable(false);
        animationCtrl.hasPlayAttackAnimation = true;
        Invoke("ResetFroze", freezeTime);

        return;
    }
    
    /// <summary>
    /// Control comes back only if this robot is still followed, matched by name; otherwise it stays
    /// locked until selected again.
    /// </summary>
    void ResetFroze()
    {
        isfroze = false;
        animationCtrl.hasPlayAttackAnimation = false;
        if (GlobalManager.curTarget && GlobalManager.curTarget.name == gameObject.name)
        {
            controller.SetControllable(true);
        }
    }
}
