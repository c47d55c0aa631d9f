/*
 * Loads and sets up levels by name. Start resumes time, registers this loader with RelationManager
 * so others can call LoadNextLevel, and loads the first level. LoadNextLevel tears down any
 * previous level, builds the name from the current big and small level, and loads that scene if
 * needed. DelaySetup then waits 0.5 s for the level objects before telling the camera and the
 * destination to set up.
 */
using UnityEngine;
using System.Collections;

public class GameLoader : MonoBehaviour {

	private GameObject curLevelGO;
	public GameObject loadingPanel;

	// Use this for initialization
	void Start () {

		GlobalManager.ResumeGameTime();

		RegisterExposeMethods();
		LoadNextLevel();
	}

	void RegisterExposeMethods (){
		RelationManager<GameLoader>.Register(this.GetType().ToString(),this);
	}
	
	public void LoadNextLevel(){
		
		GlobalManager.isPlaying = false;
		
		// 重置当前关关卡获得的分数
		GlobalManager.curSmallLevelScore = 0;
		//先判断当前有没有已加载的level
		if(curLevelGO){
			Destroy(curLevelGO ,0);
			Destroy(GameObject.Find("curRobot"),0);
			Transform effectHolder = GameObject.Find("EffectObjectsHolder").transform;
			foreach(Transform effect in effectHolder){
				Destroy(effect.gameObject, 0);
				
			}
			// Clearing the reach flags keeps the next level's win check from seeing robots from
			// the previous level.
			GlobalManager.isRobotsReachDestination.Clear();
		}
		
		string newLevelName = "";
		if(GlobalManager.isLoadAdvanceLevel){
			// E.g. big level 2 and small level 5 give level_2_5, or level_adv_2_5 for an advanced
			// level.
			newLevelName ="level_adv_" + GlobalManager.curBigLevel + "_" + GlobalManager.curSmallLevel;
		}else{
			newLevelName ="level_" + GlobalManager.curBigLevel + "_" + GlobalManager.curSmallLevel;
		}
		GlobalManager.curLevelName = newLevelName;
		GlobalManager.isWin = false;
		
		if(GlobalManager.isRunFromMenu){
			if(newLevelName != Application.loadedLevelName){
				Application.LoadLevel(newLevelName);
			}
		}
		
		if(GlobalManager.isRunFromMenu){
			if(GlobalManager.isGameOver){
				GlobalManager.isGameOver = false;
				Application.LoadLevel(newLevelName);
			}
		}
		
		StartCoroutine(DelaySetup());
	}
	
	void ActiveLoadingPanel(){
		
	}
	
	
	IEnumerator DelaySetup(){
		yield return new WaitForSeconds(0.5f);
		curLevelGO =  GameObject.Find("level_root");
		
		GameObject.Find("FollowCamera").SendMessage("SetupTargets");
		// 放在这[从其他关卡回到调试关卡时](有时可能会出现star不出来的问题)，
		GameObject.Find("Destination").SendMessage("SetupLights");
		
		GlobalManager.isPlaying = true;
		GlobalManager.isGameOver = false;
		
		yield return new WaitForSeconds(0.5f);
		
		
	}
	
}
