/*
 * Abstract base for UI buttons holding a camera, ray and hit for raycasts; each subclass
 * implements Action.
 */
using UnityEngine;

public abstract class CButtons : MonoBehaviour {
	public Camera uiCamera;
	public Ray ray;
	public RaycastHit hit;

	public abstract void Action();
}
