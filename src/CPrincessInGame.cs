using UnityEngine;

/// <summary>
/// A princess held in the stage; touching her "PrincessColl" rescues her, and the stage result
/// records index.
/// </summary>
public class CPrincessInGame : MonoBehaviour {

	public static CPrincessInGame Instance;

	public string index;

	private bool rescued;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		if(Instance == this) {
			Instance = null;
		}
	}

	public bool isState() {
		return rescued;
	}

	public void setstate() {
		rescued = !CPlayerData.Instance.princess.Contains(index);
	}
}
