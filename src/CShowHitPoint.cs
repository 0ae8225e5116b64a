/*
 * Fills an Image to current/max, clamped to 0..1, so 30 of 120 gives 0.25; a max of 0 or less
 * leaves the bar unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CShowHitPoint : MonoBehaviour {

	public Image bar;

	public void changeHitPoint(int max, int current) {
		if(bar == null) {
			bar = GetComponent<Image>();
		}
		if(bar == null || max <= 0) {
			return;
		}
		bar.fillAmount = Mathf.Clamp01((float)current / (float)max);
	}
}
