/*
 * Applies the stored fullscreen flag at Start and after each Toggle. Refresh waits one frame so
 * that Screen.fullScreen shows the new state before it is saved.
 */
using UnityEngine;
using System.Collections;

public class PCAndMacFoo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Screen.fullScreen = PlayerPrefs.GetInt(GlobalManager.isFullScreenKey, 0)==1;

		StartCoroutine(Refresh());
	}

	IEnumerator Refresh()
	{
		yield return 1;
		PlayerPrefs.SetInt(GlobalManager.isFullScreenKey, Screen.fullScreen==true?1:0);
		PlayerPrefs.Save();
	}

	void Toggle()
	{
		Screen.fullScreen = !Screen.fullScreen;

		StartCoroutine(Refresh());
	}

	void QuitGame()
	{
		Application.Quit();
	}


	

}
