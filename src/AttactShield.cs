/*
 * Reacts to a shield projectile's trigger hits. A layer-12 hit, or an object whose name contains
 * "Boundary", just removes the projectile. A qualifying layer-10 hit plays a sound at most once
 * every 1.5 s, moves the projectile 0.5 above that object and removes it. While
 * GlobalManager.curEffectDirection is -1, hits are ignored when the current target is to the right
 * of this object. Removal tweens the scale to zero over 0.6 s, then OnEffectComplete re-enables
 * robot selection and destroys the object.
 */
using UnityEngine;

public class AttactShield : MonoBehaviour {
		public GameObject effect;
		private float lastSoundTime;

		void OnTriggerEnter (Collider other){
				
				if(other.gameObject.layer == 12){
						if(GlobalManager.curEffectDirection == -1){
								if(GlobalManager.curTarget.transform.position.x > transform.position.x){
										return;
								}
						}

						DestroySelf();
						return;
				}
				else if(other.gameObject.layer == 10 && !other.gameObject.name.Contains("FootEffect")  &&  GlobalManager.curTarget.name != other.gameObject.name )
					{
					
						if(GlobalManager.curEffectDirection == -1){
								if(GlobalManager.curTarget.transform.position.x > transform.position.x){
										return;
								}
						}
						// Time controller
						
						if( Time.time - lastSoundTime < 1.5f ){
						}else{
							if( RelationManager<SoundController>.GetInstance().IsSoundOn() ){
								GetComponent<AudioSource>().Play();
							}
							lastSoundTime = Time.time;
						}
						

					Transform oldTarget = other.gameObject.transform;
					transform.position = oldTarget.position + new Vector3(0,0.5f,0);

					// An object that is already shielded only has its ShieldPower reset. Otherwise
					// a new effect is spawned, given the object as its target, handed to
					// ShieldPower, and underShield is set.
					if(RelationManager<ShieldPower>.GetInstance(oldTarget.gameObject.name).IsAttactedShield()){

						RelationManager<ShieldPower>.GetInstance(oldTarget.gameObject.name).ResetShieldPower(null);
						
					}else{

						GameObject newEffect =(GameObject) Instantiate(effect, oldTarget.position, effect.transform.rotation );
						newEffect.SendMessage("SetTarget",oldTarget);
						newEffect.SendMessage("ScaleShowUp");
						
						RelationManager<ShieldPower>.GetInstance(oldTarget.gameObject.name).ResetShieldPower(newEffect);


					    GlobalManager.underShield = true;
					}
						
				DestroySelf();
					
				}
				
				if(other.gameObject.name.Contains("Boundary")){
						DestroySelf();
				}
				
		}

		void DestroySelf(){

				iTween.ScaleTo(gameObject,
					iTween.Hash("scale",Vector3.zero,"time", 0.6f,"oncomplete","OnEffectComplete","easetype","linear"));

		}
		
		void OnEffectComplete(){
		
			RelationManager<CameraFocus>.GetInstance().SetCanSelectRobt(true);
			Destroy (gameObject, 0);
		}
}
