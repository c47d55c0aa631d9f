/*
 * Toggles a lever that slides a set of doors. Each qualifying trigger entry plays the lever
 * animation in the opposite direction from last time and tweens every door either away from, or
 * back to, the position recorded in Start. Entries are ignored while the animation is still
 * playing, which keeps the lever state and the door state paired.
 */
using UnityEngine;

public class HandleTrigger : MonoBehaviour {
	
	public GameObject[] doors;
	public float movingOffset = 2.0f;
	
	public bool isVertical = true;
	
	private Vector3[] originalPosOfDoors;
	
	private int rate = 5;
	private float travelTime;
	
	private bool hasTurnLeft = false;

	// Use this for initialization
	void Start () {
		originalPosOfDoors = new Vector3[doors.Length];
		
		// The duration is the offset divided by the fixed rate, made positive. The default 2.0 / 5
		// gives 0.4 seconds, and an offset of -2.0 gives the same.
		travelTime = Mathf.Abs(movingOffset / rate);
		
		for (int i = 0; i < doors.Length; i++) {
			originalPosOfDoors[i] = doors[i].transform.position;
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if ((other.gameObject.tag == "Player" && other.gameObject.name.Contains("Robot")) 
			|| other.gameObject.tag == "touchableTag") {
			if (!gameObject.GetComponent<Animation>().isPlaying) {
				if (!hasTurnLeft) {
					gameObject.GetComponent<Animation>().Play("leftToRight");
					OperateDoors(0);
					hasTurnLeft = true;
				} else {
					gameObject.GetComponent<Animation>().Play("rightToLeft");
					OperateDoors(1);
					hasTurnLeft = false;
				}
			} 
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "Player" && !gameObject.GetComponent<Animation>().isPlaying) {
		}
	}
	
	// direciton: 0 open, 1 close
	private void OperateDoors (int direction) {
		RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.DOOR_OPEN);
		if (direction == 0) {
			for (int i = 0; i < doors.Length; i++) {
				if (isVertical) {
					// Targets are computed from the stored start positions rather than the current
					// ones, so repeated toggles cannot make a door drift.
					iTween.MoveTo(doors[i], iTween.Hash("y", originalPosOfDoors[i].y + movingOffset, "time", travelTime, "easetype", "linear"));
				} else {
					iTween.MoveTo(doors[i], iTween.Hash("x", originalPosOfDoors[i].x + movingOffset, "time", travelTime, "easetype", "linear"));
				}
				
			}
		} else {
			for (int i = 0; i < doors.Length; i++) {
				if (isVertical) {
					iTween.MoveTo(doors[i], iTween.Hash("y", originalPosOfDoors[i].y, "time", travelTime, "easetype", "linear"));
				} else {
					iTween.MoveTo(doors[i], iTween.Hash("x", originalPosOfDoors[i].x, "time", travelTime, "easetype", "linear"));
				}

			}
		}
	}
	
}
