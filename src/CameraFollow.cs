/*
 * In LateUpdate, after targets have moved in Update, places this object at the target's position
 * plus fixed per-axis offsets.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public GameObject target;
    public float xOffset = 0;
    public float yOffset = 0;
    public float zOffset = 0;
    public float speed = 1.0f;
	
	void LateUpdate () {
		transform.position = new Vector3(target.transform.position.x + xOffset, target.transform.position.y + yOffset, target.transform.position.z + zOffset);
	}
}
