using UnityEngine;

/// <summary>
/// A zone that sets the camera's CFollowCamera.state to x while the player is in it.
/// </summary>
public class CDontFollow : MonoBehaviour {

	public int x = (int)CFollowCamera.Followtype.Fixx;
}
