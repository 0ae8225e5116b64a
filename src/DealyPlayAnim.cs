/*
 * Every time the object is enabled, waits delayTime seconds, then plays anim, activates toActive
 * and spawns particle as a child, skipping any that are unassigned.
 */
using UnityEngine;
using System.Collections;

public class DealyPlayAnim : MonoBehaviour {

	public float delayTime;
	public Animation anim;
	public GameObject toActive;
	public GameObject particle;

	void OnEnable()
	{
		// Each enable starts a fresh timer, and deactivating the object stops the running
		// coroutine.
		StartCoroutine (AutoRoutin());
	}

	IEnumerator AutoRoutin()
	{
		yield return new WaitForSeconds (delayTime);
		if(anim!=null) anim.Play ();
		if(toActive != null) toActive.SetActive(true);
		if (particle != null) {
			GameObject obj = Instantiate (particle);
			obj.transform.parent = transform;
			PUtil.InitTransform(obj.transform);
		}

	}
}
