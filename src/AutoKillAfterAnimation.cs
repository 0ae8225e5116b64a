/*
 * Starts the assigned animation if it is idle, checks each frame until it stops, then destroys
 * this object.
 */
using UnityEngine;
using System.Collections;

public class AutoKillAfterAnimation : MonoBehaviour {

	public Animation anim;

	// Use this for initialization
	IEnumerator Start () 
	{
		if(anim.isPlaying == false) anim.Play();
		while (anim.isPlaying) {
			yield return null;
		}
		Destroy (gameObject);
	}
}
