/*
 * Records how many fingers are touching the screen while GlobalManager.canTrackFly is set.
 */
using UnityEngine;

public class FlyTapTracker : MonoBehaviour
{
	public int tapCount = 0;
	
	private float tapTimeWindow = 0f;
	
	public int curFlyTapCount()
	{
		return tapCount;
	}

	private void FireEffect()
	{
	}
	
	private void Update()
	{
		int touchCount = Input.touchCount;
		
		// Cutoff for counting taps
		if (tapTimeWindow > 0)
		{
			tapTimeWindow -= Time.deltaTime;
		} else {
			// Nothing in this class raises tapTimeWindow, so the count is cleared every frame
			// before it is read back from touchCount.
			tapCount = 0;
		}

		if(!GlobalManager.canTrackFly)
		{
			return;
		}
		
		if(touchCount == 0)
			return;
		
		tapCount = touchCount;
	}
}
