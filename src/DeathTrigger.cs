/*
 * Fires when a layer-10 object whose name lacks "position" enters. The current target, which need
 * not be the entering object, is told it died, and the game is paused. A trigger whose own name
 * contains "Zone" sends DidDeadInDeathArea instead of DidDead.
 */
using UnityEngine;
using System.Collections;

public class DeathTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 10 && !other.gameObject.name.Contains("position")){
			if(!gameObject.name.Contains("Zone")){
				GlobalManager.curTarget.gameObject.SendMessage("DidDead");
			}else{
				GlobalManager.curTarget.gameObject.SendMessage("DidDeadInDeathArea");
			}
			
			RelationManager<InputController>.GetInstance().PauseGame();
		}
	}

	IEnumerator DelayPuaseGame(){
		yield return new WaitForSeconds(1);
		RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.GAMEOVER);
		RelationManager<InputController>.GetInstance("InputController").ShowPauseDialog((int) KMGlobalVar.pauseGameMenu.GAME_OVER);
		RelationManager<SoundController>.GetInstance().StopGameBGM();
	}

	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position,"Skull And Crossbones Icon.tif");
	}
}
