/*
 * Each frame places the object at its target plus an offset: 1 unit up, and also -0.3 in z for
 * names containing Shield.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {
		public Transform target;
		private Vector3 offset = new Vector3(0,1f,0);
	
		
	
		void Start () {
				if(gameObject.name.Contains("Shield")){
						offset = new Vector3(0,1,-0.3f);
				}
		}
		
		void Update () {
				if(target){
						transform.position = target.position + offset;
				}
		}
	
		void SetTarget(Transform t){
				target = t;
		}
		/// <summary>
		/// Clears underShield whenever any follower is destroyed.
		/// </summary>
		void OnDestroy(){
				GlobalManager.underShield = false;
		}

}
