/*
 * Waits delay seconds after start, then turns off the ParticleEmitter's emission.
 */
using UnityEngine;
using System.Collections;

public class StopEmittingAfterDelay : MonoBehaviour
{
	public float delay = 0.1f;
	
	public IEnumerator Start ()
	{
		yield return new WaitForSeconds(delay);
		GetComponent<ParticleEmitter>().emit = false;
	}
}
