/*
 * Transform helpers: a depth-first search for a child named Weapon, a layer change over a whole
 * hierarchy, and resets or sets of position and scale.
 */
using UnityEngine;

public static class PUtil {

	/// <summary>
	/// The hand bone named "Weapon" anywhere under root, searched depth first; null when absent.
	/// </summary>
	public static Transform FindWeapon(Transform root) {
		for (int i = 0; i < root.childCount; i++) {
			Transform child = root.GetChild(i);
			if (child.name.Equals("Weapon")) {
				return child;
			}
			// A deeper match under an earlier child wins over a later direct child.
			Transform found = FindWeapon(child);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	public static void ChangeLayer(GameObject go, int layer) {
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++) {
			ChangeLayer(go.transform.GetChild(i).gameObject, layer);
		}
	}

	public static void InitTransform(Transform tn) {
		tn.localPosition = Vector3.zero;
		tn.localRotation = Quaternion.identity;
		tn.localScale = Vector3.one;
	}

	public static void SetTrasnForm(Transform tn, Vector3 pos, Vector3 scale) {
		// Position is set in world space, scale in local space.
		tn.position = pos;
		tn.localScale = scale;
	}
}
