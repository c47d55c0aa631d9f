using UnityEngine;

/// <summary>
/// The "Loading" scene's script: loads the scene that GlobalManager.curLevelName names.
/// </summary>
public class Loading : MonoBehaviour {

	void Start () {
		Application.LoadLevel(GlobalManager.curLevelName);
	}
}
