using UnityEngine;

public class GameCtrl : MonoBehaviour {
	public GameObject gamePrafab_uni;

	/// <summary>
	/// Both branches create the same prefab.
	/// </summary>
	void Awake(){
		if(gameObject != null && gamePrafab_uni != null){
			if(GlobalManager.DetectDevice() == "iPad"){
				GameObject go = Instantiate(gamePrafab_uni,Vector3.zero,Quaternion.identity) as GameObject;
			}else{
				GameObject go = Instantiate(gamePrafab_uni,Vector3.zero,Quaternion.identity) as GameObject;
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
