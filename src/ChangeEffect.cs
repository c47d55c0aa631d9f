/*
 * Sets emit on each ParticleEmitter here or in active children, starting particles.
 */
using UnityEngine;

public class ChangeEffect : MonoBehaviour
{
	void StartEffect()
	{
		foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>())
			emitter.emit = true;
	}
}
