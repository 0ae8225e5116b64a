/*
 * Resets game speed, time scale and pause, saves the player data, then loads properties as a scene
 * name, or level 0 when it is empty.
 */
using UnityEngine;

public class CInGameButtons : MonoBehaviour {
	public string properties;

	public void main() {
		CGameSystemManager.Instance.gamespeed = 1;
		Time.timeScale = 1;
		CPlayerData.Instance.ispause = false;
		CGameSystemManager.Instance.writePlayerData();
		if(string.IsNullOrEmpty(properties)) {
			Application.LoadLevel(0);
		} else {
			Application.LoadLevel(properties);
		}
	}
}
