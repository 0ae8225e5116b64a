using UnityEngine;

/// <summary>
/// The trigger over a patrol path: it tells the walker whether the player is inside.
/// </summary>
public class FallowToPlayer : MonoBehaviour {

	public bool isFoundPlayer;
	public Transform tnPlayer;

	void OnTriggerEnter(Collider collider) {
		if(collider.tag.Equals("PlayerTrigger")) {
			isFoundPlayer = true;
			tnPlayer = collider.transform.root;
		}
	}

	void OnTriggerExit(Collider collider) {
		if(collider.tag.Equals("PlayerTrigger")) {
			isFoundPlayer = false;
		}
	}
}
