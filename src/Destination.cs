/*
 * Runs the level's goal: a column of lights, one per robot, that fills upward as robots enter and
 * drains as they leave, plus the win check. SetupLights must run before any trigger fires, since
 * it creates both light arrays; GameLoader's delayed setup sends it. Each qualifying Player entry
 * marks its name true in GlobalManager.isRobotsReachDestination, and the level is won only when
 * every entry there is true. A win plays a sound, records the unlocked level, then after one
 * second shows the pause dialog, saves the score and pauses time.
 */
using UnityEngine;
using System.Collections;

public class Destination : MonoBehaviour {
	public GameObject destLightOff;
	public GameObject destLightOn;
	private GameObject[] lightsOffOfCurLevel;
	private GameObject[] lightsOnOfCurLevel;

	/// <summary>
	/// Number of lights currently on; indices below it are lit.
	/// </summary>
	private int curLightOnIndex = 0;

	private int lightNum;

	void Start () 
	{
	}

	void SetupLights()
	{
		GameObject go;
		Vector3 pos;

		Vector3 curPos = transform.position;

		int pingPong = 0;
		Vector3 localScale;

		lightNum = GlobalManager.curLevelRobotsNum;
		lightsOffOfCurLevel = new GameObject[lightNum];
		lightsOnOfCurLevel = new GameObject[lightNum];

		for(int i = 0; i < lightNum; i++)
		{
			// Lights stack 1 unit apart upward and sit slightly back on z. With three robots they
			// are at y, y+1 and y+2.
			pos = new Vector3(curPos.x, curPos.y + i * 1.0f, curPos.z + 0.04f);

			go = (GameObject)Instantiate(destLightOff, pos, destLightOff.transform.rotation);

			// Alternate lights mirror horizontally: index 0 gets x scale 2, index 1 gets -2, and
			// so on.
			pingPong = i % 2 == 0 ? 2 : -2;
			localScale = new Vector3(pingPong, 2, 2);

			go.transform.localScale = localScale;
			go.transform.parent = transform; 
			lightsOffOfCurLevel[i] = go;

			go = (GameObject)Instantiate(destLightOn, pos, destLightOff.transform.rotation);
			{
				go.transform.localScale = localScale;
				go.transform.parent = transform;
				lightsOnOfCurLevel[i] = go;
				// The lit copy shares position and scale with the unlit one and starts hidden, so
				// OnLight and OffLight only swap which copy is active.
				go.active = false;
			}
		}
	}

	private void OnLight()
	{
		// Entries beyond the robot count light nothing. With 2 lights, a third entry finds index 2
		// and returns without a sound.
		if(curLightOnIndex >= lightNum  || curLightOnIndex < 0)
		{
			return;
		}

		RelationManager<SoundController>.GetInstance().PlaySound( 2 );

		lightsOnOfCurLevel[curLightOnIndex].active = true;
		lightsOffOfCurLevel[curLightOnIndex].active = false;

		curLightOnIndex ++;
	}

	private void OffLight()
	{
		// Lights turn off from the top; with none on there is nothing to turn off.
		if(curLightOnIndex > lightNum || curLightOnIndex <= 0)
		{
			return;
		}

		RelationManager<SoundController>.GetInstance().PlaySound(3);


		curLightOnIndex --;
		lightsOnOfCurLevel[curLightOnIndex].active = false;
		lightsOffOfCurLevel[curLightOnIndex].active = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(GlobalManager.isWin)
			return;
		
		if(other.gameObject.tag == "Player" 
		   && !other.gameObject.name.Contains("FootEffect")  && !other.gameObject.name.Contains("Flyer"))
		{
			GlobalManager.isRobotsReachDestination[other.gameObject.name] = true;
			OnLight();
			
			bool tmpIsWin = true;
			// Every recorded robot is checked, so one that stepped back out (set false in
			// OnTriggerExit) keeps the level unwon.
			foreach(string name in GlobalManager.isRobotsReachDestination.Keys)
			{
				if(!(bool)GlobalManager.isRobotsReachDestination[name])
				{
					tmpIsWin = false;
				}			
			}
			GlobalManager.isWin = tmpIsWin;
		}
		
		// Because of the early return above, this is reached as true only on the entry that first
		// sets isWin.
		if(GlobalManager.isWin)
		{
			RelationManager<SoundController>.GetInstance().PlaySound(0);
			GlobalManager.curUnlockedLevel = GlobalManager.curSmallLevel;
			StartCoroutine(DelayPuaseGame());
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Player"  && !other.gameObject.name.Contains("FootEffect")  && !other.gameObject.name.Contains("Flyer"))
		{
			GlobalManager.isRobotsReachDestination[other.gameObject.name] = false;
			OffLight();
		}
	}

	IEnumerator DelayPuaseGame(){
		yield return new WaitForSeconds(1);
		RelationManager<InputController>.GetInstance("InputController").ShowPauseDialog(0);
		// The saved score is replaced only when this run beats it.
		if(ScoreManager.GetLevelScore(GlobalManager.curBigLevel,GlobalManager.curSmallLevel)<GlobalManager.curSmallLevelScore){
			ScoreManager.SaveCurLevelScore(GlobalManager.curSmallLevelScore);
		}
		ScoreManager.UnlockLevel(GlobalManager.curBigLevel,GlobalManager.curSmallLevel);
		
		// Ads and the level-complete report happen only when the game was launched from the menu,
		// and ads only from level KMGlobalVar.showAdFromLevel onward.
		if(GlobalManager.isRunFromMenu)
		{
			if(GlobalManager.curSmallLevel >= KMGlobalVar.showAdFromLevel)
			{
				KMADManager.Instance.ShowAD();
			}
			
			com.syderex.utils.KM3rdSDKManager.Instance.GALevelCompleted(GlobalManager.curLevelName);
		}
		
		GlobalManager.PauseGameTime();
		
	}
	
	
	
}
