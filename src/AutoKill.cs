/*
 * Destroys its own game object once dealy seconds have passed.
 */
using UnityEngine;
using System.Collections;

public class AutoKill : MonoBehaviour {

	public float dealy;

	IEnumerator Start()
	{
		yield return new WaitForSeconds (dealy);
		Destroy (gameObject);	
	}

}
