using UnityEngine;

/// <summary>
/// Keeps the camera on the player. state says which axes are held where they are (CDontFollow
/// zones set it); Releasex follows on both.
/// </summary>
public class CFollowCamera : MonoBehaviour {

	public enum Followtype { Releasex, Fixx, Fixy, Fixxy }

	public int state;

	private Transform player;
	private Vector3 offset;

	void LateUpdate() {
		if(player == null) {
			GameObject go = GameObject.Find("Player");
			if(go == null) {
				return;
			}
			player = go.transform;
			offset = transform.position - player.position;
		}
		if(CPlayerData.Instance.ispause) {
			return;
		}
		Vector3 pos = transform.position;
		Vector3 target = player.position + offset;
		if((state & (int)Followtype.Fixx) == 0) {
			pos.x = target.x;
		}
		if((state & (int)Followtype.Fixy) == 0) {
			pos.y = target.y;
		}
		transform.position = pos;
	}
}
