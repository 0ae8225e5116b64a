using UnityEngine;

/// <summary>
/// Gold dropped by a training dummy; it is banked when the player leaves the room.
/// </summary>
public class CTrainingGoldController : MonoBehaviour {

	public int totalgold;

	void OnTriggerEnter(Collider collider) {
		if(!collider.tag.Equals("PlayerTrigger") || !gameObject.activeSelf) {
			return;
		}
		CPlayerData.Instance.addgold += totalgold;
		gameObject.SetActive(false);
	}
}
