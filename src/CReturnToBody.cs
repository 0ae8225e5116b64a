using UnityEngine;

/// <summary>
/// Marks a part of a many-part enemy: root is the enemy it belongs to, so a skill hits it once.
/// </summary>
public class CReturnToBody : MonoBehaviour {

	public int atk;
	public Transform root;

	void Awake() {
		if(root == null) {
			root = transform.root;
		}
	}
}
