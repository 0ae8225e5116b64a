using UnityEngine;

/// <summary>
/// The first boss, beaten when the player reaches its exit: it plays "Dead" and leaves.
/// </summary>
public class CBossFirst : MonoBehaviour {

	private Animation _animation;
	private bool isdead;

	public void setDead() {
		if(isdead) {
			return;
		}
		isdead = true;
		_animation = GetComponentInChildren<Animation>();
		if(_animation != null && _animation["Dead"] != null) {
			_animation.Play("Dead");
		}
	}

	void Update() {
		if(isdead && (_animation == null || !_animation.isPlaying)) {
			gameObject.SetActive(false);
		}
	}
}
