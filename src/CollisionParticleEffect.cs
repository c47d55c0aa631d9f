using UnityEngine;

/// <summary>
/// Holds an effect prefab; no behaviour of its own.
/// </summary>
public class CollisionParticleEffect : MonoBehaviour {
	public GameObject effect;
	// Use this for initialization
	void Start () {
	
	}

}
