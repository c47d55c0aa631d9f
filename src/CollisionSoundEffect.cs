/*
 * Only stores an audio clip and a volume multiplier; it plays nothing itself.
 */
using UnityEngine;

public class CollisionSoundEffect : MonoBehaviour {

	public AudioClip audioClip;
	public float volumeModifier = 1;

}
