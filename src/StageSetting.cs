/*
 * Keeps the last awakened StageSetting in ins, with review and poll flags for the stage. It also
 * records in PlayerPrefs whether the review and the poll were watched; both read as unwatched
 * until set.
 */
using UnityEngine;

public class StageSetting : MonoBehaviour {
	public static StageSetting ins;

	public bool showReview = false;
	public bool showPoll = false;

	void Awake() {
		ins = this;
	}

	void OnDestroy() {
		if(ins == this) {
			ins = null;
		}
	}

	public static bool IsWhatchedReview() {
		return PlayerPrefs.GetInt("whatchedReview", 0) != 0;
	}

	public static void WhatchedReview() {
		PlayerPrefs.SetInt("whatchedReview", 1);
	}

	public static bool IsWhatchedPoll() {
		return PlayerPrefs.GetInt("whatchedPoll", 0) != 0;
	}

	public static void WhatchedPoll() {
		PlayerPrefs.SetInt("whatchedPoll", 1);
	}
}
