using UnityEngine;

/// <summary>
/// Dropped gold: the player who touches it gets totalgold for the stage, paid out at the clear.
/// </summary>
public class CGoldController : MonoBehaviour {

	public int totalgold;

	void OnTriggerEnter(Collider collider) {
		if(!collider.tag.Equals("PlayerTrigger") || !gameObject.activeSelf) {
			return;
		}
		CPlayerData.Instance.addgold += totalgold;
		if(CPlayerCamera.ins != null && CPlayerCamera.ins.toggle != null) {
			CPlayerCamera.ins.callToggleAnimation();
		}
		gameObject.SetActive(false);
	}
}
