using UnityEngine;

/// <summary>
/// A door: the player is moved to its target door's showUp point and the camera by y and z.
/// </summary>
public class CNextMoveTarget : MonoBehaviour {

	public CNextMoveTarget target;
	public Transform showUp;
	public float y;
	public float z;
}
