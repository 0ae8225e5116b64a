/*
 * Dragging with the left button spins the object about its parent's Y axis; moving 10 pixels right
 * at speed 0.5 turns it -5 degrees.
 */
using UnityEngine;

public class SpinWithMouse : MonoBehaviour {
	public float speed = 0.5f;
	Vector3 prev;

	void Update() {
		if(Input.GetMouseButtonDown(0)) {
			prev = Input.mousePosition;
		} else if(Input.GetMouseButton(0)) {
			float dx = Input.mousePosition.x - prev.x;
			prev = Input.mousePosition;
			transform.localRotation = Quaternion.Euler(0f, -dx * speed, 0f) * transform.localRotation;
		}
	}
}
