/*
 * Each tutorial step is a sibling named by a number; nextStep hides this one and shows the sibling
 * numbered one higher, "3" to "4". TutorialMode stays on until a step is destroyed.
 */
using UnityEngine;

public class CTutorialController : MonoBehaviour {

	void OnEnable() {
		TutorialMode.active = true;
	}

	void OnDestroy() {
		TutorialMode.active = false;
	}

	public void nextStep() {
		gameObject.SetActive(false);
		Transform next = transform.parent.FindChild((int.Parse(name) + 1).ToString());
		if(next != null) {
			next.gameObject.SetActive(true);
		}
	}
}
