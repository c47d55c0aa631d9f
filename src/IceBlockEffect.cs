/*
 * On Start, scales its object to (3, 1, 6) over one second with iTween.
 */
using UnityEngine;

public class IceBlockEffect : MonoBehaviour {


	void Start () {
		ScaleEffect();
	}
	
	private void OnEffectUpdate(float f ){
		gameObject.transform.localScale = new Vector3(f, 1, 0.2f);
	}

	private void ScaleEffect(){
		iTween.ScaleTo( gameObject, new Vector3(3, 1, 6), 1f );
	}

}
