using UnityEngine;

public class MovingPlatformSupport : MonoBehaviour
{
	/*
	Script must be attached to a trigger object to support moving platforms.

	The trigger object must be a child of the moving platform.
	*/
	private float lastSoundTime = 0;
	
	/// <summary>
	/// Parenting makes this object ride along with the platform. The names differ between enter and
	/// exit: "Platform" only attaches, and "deathspine" only detaches.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.name.Contains("Moving") || collision.gameObject.name.Contains("ActiveDoor") ||
		   collision.gameObject.name.Contains("Platform"))
		{
			// Recommended but not required
			transform.parent = collision.transform;
		}

		string name = collision.gameObject.name;
		if(name.Contains("Road") || name.Contains("DeadPalus") || name.Contains("Wall") || name.Contains("Ice") || name.Contains("ActiveDoor")){

			// The landing sound plays at most once per 1.5 s.
			if(Time.time - lastSoundTime < 1.5f)
			{
				return;
			}

			RelationManager<SoundController>.GetInstance().PlaySound(16);
			lastSoundTime = Time.time;
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.name.Contains("Moving") || collision.gameObject.name.Contains("ActiveDoor") ||
		  collision.gameObject.name.Contains("deathspine"))
		{
			transform.parent = null;
		}
	}
}
