/*
 * Drives a pressure button that holds doors open while any qualifying collider rests on it.
 * Colliders that enter, are not triggers and are not tagged touchableTag are tracked in
 * pressedColliders. Any such entry moves every door by movingOffset from its starting position.
 * Update releases the button once the list empties, moving the doors back. Both exits and
 * destroyed colliders shrink the list. Sounds and the press and release animations share
 * lastSoundTime and play at most once every 0.5 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonTrigger : MonoBehaviour {
	public GameObject[] doors;
	public float movingOffset = 2;
	public bool isVertical = true;
	/// <summary>
	/// Filled in Start with each door's starting position. Both door moves are measured from these
	/// positions, so repeated presses never add up.
	/// </summary>
	private Vector3[] originalPosOfDoors;

	// 记录哪些物体碰上了开关
	private List<Collider> pressedColliders = new List<Collider>();
	private float lastSoundTime;
	private float travelTime;
	private bool isButtonPressed = false;
	
	// Use this for initialization
	void Start () {
		
		originalPosOfDoors = new Vector3[doors.Length];
		// Doors move at 5 units per second, e.g. an offset of 2 or -2 gives a 0.4 s tween.
		travelTime = Mathf.Abs(movingOffset) / 5f;

		for(int i = 0;i< doors.Length;i++){
			originalPosOfDoors[i] = doors[i].transform.position;
		}

		// Starting the clock at Time.time means a press within the level's first 0.5 s plays no
		// sound or animation.
		lastSoundTime = Time.time;
	}
	
	// 如果机器人碰到开关
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("touchableTag"))
		{
			return;
		}

		// 尽管开关和机器人设置为不可碰撞，但是仍然会收到OnTriggerEnter的消息，这里没有找到原因，只能简单屏蔽掉这个调用
		if (other.isTrigger)
		{
			return;
		}
		
		if (!pressedColliders.Contains(other))
		{
			pressedColliders.Add(other);
			isButtonPressed = true;

			if(Time.time - lastSoundTime > 0.5f)
			{
				RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.DOOR_OPEN);
				lastSoundTime = Time.time;
				
				GetComponent<Animation>().Play("pressed");

			}
		}

		if (pressedColliders.Count > 0) 
		{
			// Reissued on every qualifying entry, even for a collider already in the list; the
			// target is the same raised position each time.
			OperateDoors(0);
		}
	}

	void OnTriggerExit(Collider other)
	{
		pressedColliders.Remove(other);
		Debug.Log("======== OnTriggerExit: " + other.name + "        pressedColliders.Count: " + pressedColliders.Count);
	}

	// Update is called once per frame
	void Update () {
		if (isButtonPressed)
		{
			// 移除空引用
			pressedColliders.RemoveAll(o => o == null);

			// Destroyed colliders compare equal to null in Unity. The RemoveAll above drops them,
			// so a destroyed presser still lets the button release.
			if (pressedColliders.Count == 0)
			{
				ReleaseButton();
			}
		}
	}

	void ReleaseButton()
	{
		OperateDoors(1);
		isButtonPressed = false;
		
		if(Time.time - lastSoundTime > 0.5f)
		{
			RelationManager<SoundController>.GetInstance().PlaySound(24);
			lastSoundTime = Time.time;
			
			GetComponent<Animation>().Play("release");
		}
	}

	private void OperateDoors(int direction)
	{
		if(direction == 0)
		{
			for(int i = 0;i< doors.Length;i++)
			{
				if (isVertical) 
				{
					iTween.MoveTo( doors[i],
						iTween.Hash(
						"y", originalPosOfDoors[i].y + movingOffset,
						"time", travelTime,
						"easetype","linear"
						));
				} else {
					iTween.MoveTo( doors[i],
						iTween.Hash(
						"x", originalPosOfDoors[i].x + movingOffset,
						"time", travelTime,
						"easetype","linear"
						));
				}
			}
		}
		else
		{
			for(int i = 0; i < doors.Length; i++)
			{
				if (isVertical) 
				{
					iTween.MoveTo( doors[i],
						iTween.Hash(
						"y", originalPosOfDoors[i].y,
						"time", travelTime,
						"easetype","linear"
						));
				} else {
					iTween.MoveTo( doors[i],
						iTween.Hash(
						"x", originalPosOfDoors[i].x,
						"time", travelTime,
						"easetype","linear"
						));
				}
			}
		}
	}
	
	/// <summary>
	/// Forces a release no matter what still rests on the button. isButtonPressed becomes false, so
	/// Update will not release again until the next press.
	/// </summary>
	public void ResetButton(){
		ReleaseButton();
		
	}
}
