/*
 * A zero-length scale to full size after delayTime triggers OnEffectComplete. That shrinks the
 * circle to nothing over 0.4 s once stayTime passes, and sends rushFireBall off.
 */
using UnityEngine;
using System.Collections;

public class LightCircle : MonoBehaviour {
	public float delayTime;
	public float stayTime;
	public GameObject spark2;

	public GameObject rushFireBall;

	void Start () {
		ScaleEffect();
	}

	void ScaleEffect(){
		iTween.ScaleTo(gameObject,
			       iTween.Hash("scale", Vector3.one, "time", 0f,"delay",delayTime,"oncomplete","OnEffectComplete","easetype","linear"));
	}
	
	void OnEffectComplete(){
		
		if(!gameObject){
			return;
		}
		
		iTween.ScaleTo(gameObject,
			iTween.Hash("scale",Vector3.zero,"time", 0.4f,"delay",stayTime,"easetype","linear"));
		
		if(GlobalManager.curEffectDirection != 1 && rushFireBall){
			rushFireBall.transform.localScale = new Vector3(-rushFireBall.transform.localScale.x,rushFireBall.transform.localScale.y,rushFireBall.transform.localScale.z);
		}
		
		if(!rushFireBall){
			return;	
		}

		// Halves the fireball's scale at once, before it moves.
		Hashtable tween = iTween.Hash("scale",Vector3.one * 0.5f,"time", 0f,"easetype","linear");
		iTween.ScaleTo(rushFireBall, tween);

		if(GlobalManager.isCurTargetOnMovingPlatform)
		{
			Vector3 pos = rushFireBall.transform.position;
			rushFireBall.transform.position = new Vector3(pos.x, GlobalManager.curTarget.position.y + 0.6f, pos.z);
		}
		// Travels 40 units against curEffectDirection over 3 s. Resetting the direction to 0
		// afterwards means the next effect has to set it again.
		iTween.MoveBy (rushFireBall, iTween.Hash("x", -40 * GlobalManager.curEffectDirection, "time", 3f, "delay", stayTime, "easetype", "linear"));
		GlobalManager.curEffectDirection = 0;
		
	}
}
