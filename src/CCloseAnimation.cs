/*
 * Hides a popup: after its Out clip finishes when the popup has an Animation and this button is
 * active, otherwise at once. Update waits for the clip state to stop and then disables the popup.
 */
using UnityEngine;

public class CCloseAnimation : MonoBehaviour {
	public GameObject popup;
	Animation _animation;
	AnimationState _animationstate;
	bool closing = false;

	public void close() {
		if(popup == null) {
			// With no popup set, the nearest Animation on this object or a parent decides which
			// object closes.
			popup = GetComponentInParent<Animation>().gameObject;
		}
		if(closing || !popup.activeInHierarchy) {
			return;
		}
		_animation = popup.GetComponent<Animation>();
		if(_animation == null || !gameObject.activeInHierarchy) {
			popup.SetActive(false);
			return;
		}
		_animation.Play("Out");
		_animationstate = _animation["Out"];
		closing = true;
	}

	void Update() {
		if(closing && !_animationstate.enabled) {
			closing = false;
			popup.SetActive(false);
		}
	}

	void OnDisable() {
		closing = false;
	}
}
