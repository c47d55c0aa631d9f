/*
 * Copies old unlock progress into per-level unlock records once, guarded by a PlayerPrefs flag.
 */
using UnityEngine;

public class MigrateUnlockData : MonoBehaviour {

	private string hasMigrateKey = "RobotBros_HasMigrateUnlockData";

	// Use this for initialization
	void Start () {
	

		Migrate();
	}
	
	private void Migrate()
	{
		int hasMigrate = PlayerPrefs.GetInt(hasMigrateKey, 0);
		if(hasMigrate == 1)
			return;

		D.I("migrate old data to new data....");

		int maxBigLvl = ScoreManager.__old_GetCurUnlockBigLevel();
		int maxSmallLvl = ScoreManager.__old_GetCurUnlockSmallLevel();
		

		// With old values big 2 and small 3, this unlocks levels (0,0–8), (1,0–8) and then
		// (2,0–2).
		for(int b=0; b<maxBigLvl; b++)
		{
			for(int s=0; s<9; s++)
			{
				ScoreManager.UnlockLevel(b, s);
			}

		}
		for(int s=0; s<maxSmallLvl; s++)
		{
			ScoreManager.UnlockLevel(maxBigLvl, s);
		}

		//adv
		for(int b=0; b<maxBigLvl; b++)
		{
			int advCnt = ScoreManager.__old_GetUnlockLevel(b);

			for(int s=0; s<advCnt; s++)
			{
				ScoreManager.__TMP_UnlockAdvLevel(b, s);
			}
		}
		
		// The flag is written last, so a run cut short repeats the whole copy on the next start.
		PlayerPrefs.SetInt(hasMigrateKey, 1);
	}
}
