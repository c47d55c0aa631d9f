/*
 * After delayTime, a zero-length fade calls OnEffectComplete, which spins the flame one turn the
 * negative way about y over stayTime and then destroys it.
 */
using UnityEngine;

public class RotatingFlame : MonoBehaviour {
	public float delayTime;
	public float stayTime;
	
	void Start () 
	{
		ScaleEffect();
	}
	
	void ScaleEffect()
	{
		iTween.FadeTo(gameObject,
					  iTween.Hash("alpha", 1f, "time", 0f, "delay", delayTime, "oncomplete", "OnEffectComplete", "easetype", "linear"));
	}

	void OnEffectComplete()
	{
		iTween.RotateBy(gameObject, iTween.Hash("y", -1f, "time", stayTime, "easetype", "linear"));
		Destroy(gameObject, stayTime);
	}
}
