/*
 * Reports a player touching this object, through either a trigger or a solid collider, to the
 * CMovementsPlatform on its grandparent transform: true on every frame the contact stays, false
 * when it ends.
 */
using UnityEngine;

public class CLandingArea : MonoBehaviour {

	private Transform root;

	void Start(){
		// Needs two levels of parents above this object.
		root = transform.parent.parent;
	}

	void Update () {
	}

	void OnTriggerStay(Collider collider){
		if(collider.tag.Equals("Player")){
			root.GetComponent<CMovementsPlatform>().checkedinPlayer(true, collider.transform);
		}
	}
	void OnTriggerExit(Collider collider){
		if(collider.tag.Equals("Player")){
			root.GetComponent<CMovementsPlatform>().checkedinPlayer(false, collider.transform);
		}
	}
	void OnCollisionStay(Collision collider){
		if(collider.transform.tag.Equals("Player")){
			root.GetComponent<CMovementsPlatform>().checkedinPlayer(true, collider.transform);
		}
	}
	void OnCollisionExit(Collision collider){
		if(collider.transform.tag.Equals("Player")){
			root.GetComponent<CMovementsPlatform>().checkedinPlayer(false, collider.transform);
		}
	}
}
