/*
 * Default placement of a unit's 3D model: at the origin, turned 90 degrees about Y.
 */
using UnityEngine;

public static class UnitSetting {
	public static Vector3 localPosOf3DModel = Vector3.zero;
	public static Quaternion rotationOf3DModel = Quaternion.Euler(0f, 90f, 0f);
}
