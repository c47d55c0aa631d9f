/*
 * Times a fire-ring effect with iTween and launches its fireball. Start runs a zero-length fade
 * with delayTime as its delay, so OnEffectComplete fires after that delay. It then shrinks the
 * ring to nothing over 0.4 s once stayTime passes, and destroys spark1 0.2 s after stayTime.
 */
using UnityEngine;

public class FireCircle : MonoBehaviour {
		public float delayTime;
		public float stayTime;
		public GameObject spark1;
		public GameObject spark2;
		public GameObject rushFireBall;
	
		void Start () {
			ScaleEffect();
		}

		void ScaleEffect(){
					iTween.FadeTo(gameObject,
						iTween.Hash("alpha",0f,"time", 0f,"delay",delayTime,"oncomplete","OnEffectComplete","easetype","linear"));
		}
	

		void OnEffectComplete(){
			
					if(!gameObject){
						return;
					}
			
					iTween.ScaleTo(gameObject,
						iTween.Hash("scale",Vector3.zero,"time", 0.4f,"delay",stayTime,"easetype","linear"));
			
					Destroy(spark1,stayTime+0.2f);
				
					// Unless the direction is 1, the fireball is mirrored in x and its FireBall
					// child is turned 180 degrees about y.
					if(GlobalManager.curEffectDirection != 1 && rushFireBall){
						rushFireBall.transform.localScale = new Vector3(-rushFireBall.transform.localScale.x,rushFireBall.transform.localScale.y,rushFireBall.transform.localScale.z);
						
						Transform fireball = rushFireBall.transform.Find("FireBall");
						if( fireball ){
							
							Vector3 eulerAngel = fireball.eulerAngles;
							fireball.eulerAngles =  new Vector3(eulerAngel.x, eulerAngel.y - 180, eulerAngel.z);
							
						}
				}
				
				if(!rushFireBall){
					return;	
				}
			
			
				if(GlobalManager.isCurTargetOnMovingPlatform)
				{
					Vector3 pos = rushFireBall.transform.position;
					rushFireBall.transform.position = new Vector3(pos.x,GlobalManager.curTarget.position.y + 0.6f,pos.z);
				}

				// Moves 40 units against curEffectDirection over 3 s, e.g. -40 for a direction of
				// 1. The direction is then reset to 0, which later effects read until it is set
				// again.
				iTween.MoveBy (rushFireBall, iTween.Hash("x", -40 * GlobalManager.curEffectDirection, "time", 3f, "delay", stayTime, "easetype", "linear"));
				GlobalManager.curEffectDirection = 0;

	}
}
