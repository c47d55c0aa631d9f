/*
 * Keeps a single persistent object across scene loads: the first instance adds KM3rdSDKManager and
 * KMADManager to itself and calls DontDestroyOnLoad, while any later copy destroys its own game
 * object.
 */
using UnityEngine;
using com.syderex.utils;

public class KMDontDestroy : MonoBehaviour {

	public static KMDontDestroy instance;
	void Awake () {
        Debug.Log("============================== KMDontDestroy Awake =============================");
		if (!instance)
		{
			AddComponents();
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
		}
	}

	void AddComponents(){
		gameObject.AddComponent<KM3rdSDKManager>();
		gameObject.AddComponent<KMADManager>();
	}
}
