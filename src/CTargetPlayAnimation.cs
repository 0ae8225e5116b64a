/*
 * Plays the assigned Animation's default clip whenever playanimation is called.
 */
using UnityEngine;

public class CTargetPlayAnimation : MonoBehaviour {

	public Animation _animation;

	public void playanimation()
	{
		_animation.Play();
	}


}
