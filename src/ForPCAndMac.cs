/*
 * When GlobalManager.isPortable is false, Start instantiates the button prefab at the origin and
 * parents it under this object.
 */
using UnityEngine;

public partial class ForPCAndMac : MonoBehaviour {

	public GameObject pcAndMacBtnPrefab;

	// Use this for initialization
	void Start () {
		if (!GlobalManager.isPortable)
		{
			GameObject btn = Instantiate(pcAndMacBtnPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			btn.transform.parent = transform;
		}
	}
}
