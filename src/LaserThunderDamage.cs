/*
 * Damages robots inside the laser's trigger at most once per OperateTimeInterval (1 second) for
 * the whole component. Entry and stay both run TriggerLogic, and any non-FootEffect collider that
 * passes the timer restarts it, even one that is not a robot. SetColliderSize stretches the
 * BoxCollider between a source point and a target point. For example, a vertical source y of 5 and
 * target y of 2 give an offset of 3, a size of (0.4, 6, 1) and a center of (0, -2.5, 0).
 */
using UnityEngine;

public class LaserThunderDamage : MonoBehaviour {
	
	private int rate = 5;
	private float travelTime;
	
	private bool hasTurnLeft = false;
	private float lastOperateTime = 0;
	private float OperateTimeInterval = 1.0f;
	
	public bool isVertical = true;
	public int damagePower = 1;

	// Use this for initialization
	void Start () {
		// Starting the timer here means nothing is damaged during the first second.
		lastOperateTime = Time.time;
	}
	
	private void SetColliderSize (EffectColliderParameters ps) {
		BoxCollider currentCollider = GetComponent<BoxCollider>();
		float offset;
		if (ps.isVerticalDirection) {
			offset = ps.sourcePos.y - ps.targetPos.y;
			currentCollider.size = new Vector3(0.4f, offset * 2, 1.0f);
			currentCollider.center = new Vector3(0, - offset + 0.5f, 0);
		} else {
			offset = ps.sourcePos.x - ps.targetPos.x;
			currentCollider.size = new Vector3(offset * 2, 0.4f, 1.0f);
			currentCollider.center = new Vector3(- offset + 0.5f, 0, 0);
		}
		isVertical = ps.isVerticalDirection;
	}
	
	void OnTriggerEnter (Collider other) {
		TriggerLogic(other);
	}
	
	void OnTriggerStay (Collider other) {
		TriggerLogic(other);
	}
	
	void TriggerLogic (Collider other) {
		if (other.gameObject.name.Contains("FootEffect")) {
			return;
		}
		
		if (Time.time - lastOperateTime < OperateTimeInterval) {
			return;
		}
		
		if (other.gameObject.tag == "Player" && other.gameObject.name.Contains("Robot")) {
			other.gameObject.SendMessage("DamageShield", damagePower);
			if (RelationManager<SoundController>.GetInstance().IsSoundOn()) {
				GetComponent<AudioSource>().Play();
			}
		}
		
		lastOperateTime = Time.time;
	}
}
