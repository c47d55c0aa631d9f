/*
 * Spawns the game prefab at the origin on Awake. When run from the menu, Start also initializes
 * ads and reports that the level has started.
 */
using UnityEngine;

public class GameCtrl : MonoBehaviour {
	public GameObject gamePrafab_uni;

	void Awake(){
		if(gameObject != null && gamePrafab_uni != null){
			if(GlobalManager.DetectDevice() == "iPad"){
				Instantiate(gamePrafab_uni,Vector3.zero,Quaternion.identity);
			}else{
				Instantiate(gamePrafab_uni,Vector3.zero,Quaternion.identity);
			}
		}
	}
	void Start () {
		if(GlobalManager.isRunFromMenu)
		{
			KMADManager.Instance.InitAD();
			
			com.syderex.utils.KM3rdSDKManager.Instance.GALevelStart(GlobalManager.curLevelName);
		}
	}


	void Update () {
	
	}
}
