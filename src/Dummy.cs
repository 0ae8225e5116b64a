/*
 * Removes its own game object immediately, as soon as it awakes.
 */
using UnityEngine;

public class Dummy : MonoBehaviour {

	void Awake() {
		DestroyImmediate (gameObject);
	}
}
