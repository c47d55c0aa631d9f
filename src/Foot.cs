/*
 * When its trigger meets an object whose name contains obj_road, Wall or ActiveDoor, it spawns the
 * optional particle effect and plays sound 20. Reset makes the required rigidbody kinematic and
 * the collider a trigger.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Foot : MonoBehaviour
{
	public GameObject collisionParticleEffect;
	public AudioClip collisionSoundEffect;
	public float baseFootAudioVolume = 1.0f;
	public float soundEffectPitchRandomness = 0.05f;

	private float lastSoundTime;
	
	void OnTriggerEnter(Collider other){

		string name = other.gameObject.name;
		if(name.Contains("obj_road") || name.Contains("Wall") || name.Contains("ActiveDoor"))
		{
			if(collisionParticleEffect)
				Instantiate(collisionParticleEffect, transform.position, transform.rotation);
			
			// Only the sound is throttled: two hits 0.3 s apart spawn two effects but play one
			// sound.
			if(Time.time - lastSoundTime < 0.5f)
			{
				
			}
			else
			{
				RelationManager<SoundController>.GetInstance().PlaySound(20);
				lastSoundTime = Time.time;
			}
			
			return;
		}
	}

	void Reset()
	{
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Collider>().isTrigger = true;
	}
}
