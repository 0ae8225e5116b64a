using UnityEngine;

/// <summary>
/// A trap part that breaks when it strikes the player.
/// </summary>
public class TrapCrashWithPlayer : MonoBehaviour {

	public GameObject effect;

	public void Crash() {
		if(!gameObject.activeSelf) {
			return;
		}
		if(effect != null) {
			GameObject go = Instantiate(effect);
			go.transform.position = transform.position;
			go.SetActive(true);
		}
		gameObject.SetActive(false);
	}
}
