/*
 * Holds the menu's scene references and unlock threshold; Awake marks the run as started from the
 * menu, and Start syncs the sound toggle, then starts menu music.
 */
using UnityEngine;

public partial class GameMenuController : MonoBehaviour
{
	public GameObject[] bigLevelItems;
	public GameObject smallLevelItemPrefab;
	public GameObject starIcon;

	public GameObject[] smallLevels;
	public GameObject[] advanceLevels;
	
	public GameObject loadingPanel;
	public AudioSource clickSound;
	
	public GameObject advLevelHelp;
	private bool hasInitedSmallLevel = false;
	
	
	/// <summary>
	/// Basic-mode stars a group needs to open its advanced levels; 27 is what nine levels scoring 3
	/// each add up to.
	/// </summary>
	private int starNumForUnlockAdvLevel = 27;
	
	#region
	public GameObject soundToggler;
	#endregion
		
	private string helpBackToPrePanel ;
	
	// Use this for initialization
	void Awake () {
		GlobalManager.isRunFromMenu	= true;
	}
	
	void Start () {
		SetupSoundBtnState();
		RelationManager<SoundController>.GetInstance().PlayBGMusic();
	}

	private void PlayBGSound()
	{
		RelationManager<SoundController>.GetInstance().PlayBGMusic();
	}
}
