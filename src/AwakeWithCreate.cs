/*
 * On awake, clones target and renames the clone to target's name, dropping Unity's "(Clone)"
 * suffix.
 */
using UnityEngine;

public class AwakeWithCreate : MonoBehaviour {

	public GameObject target;

	// Use this for initialization
	void Awake () {
		GameObject obj = GameObject.Instantiate (target);
		obj.name = target.name;
	}

}
