/*
 * In the editor, draws a sphere gizmo with the chosen color and radius at this object's position.
 */
using UnityEngine;

public class DebugShowPos : MonoBehaviour {

	public Color colorShpere = Color.red;
	public float size = 1f;

	void OnDrawGizmos()
	{
		Gizmos.color = colorShpere;
		Gizmos.DrawSphere(transform.position, size);
	}
}
