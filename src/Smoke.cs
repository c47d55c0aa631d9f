/*
 * Grows the puff to firstScaleTo times unit scale over 0.6 s after delayTime. OnEffectComplete
 * then shrinks it to zero over 0.4 s after stayTime.
 */
using UnityEngine;

public class Smoke : MonoBehaviour {
	public float delayTime;
	public float stayTime;
	public float firstScaleFrom;
	public float firstScaleTo;
	public float secondScaleFrom;
	public float secondScaleTo;		
	void Start () {
		ScaleEffect ();
	}
	void OnEffectUpdate(float f){
		gameObject.transform.localScale = new Vector3(f,1f,f);
	}
	void ScaleEffect(){
		iTween.ScaleTo(gameObject, 
		               iTween.Hash(
				"scale",Vector3.one * firstScaleTo,
				"time",0.6f,
				"delay",delayTime,
				"oncomplete","OnEffectComplete",
				"easetype","linear"
				));
		
	}
	/// <summary>
	/// Called by iTween when the first tween ends, so the puff stays at full size for stayTime.
	/// </summary>
	void OnEffectComplete(){
		iTween.ScaleTo(gameObject,
		               iTween.Hash("scale", 
		           Vector3.zero,"time", 
		           0.4f,"delay",
		           stayTime,
		           "easetype","linear"
		));
	}
}
