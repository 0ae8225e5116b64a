using UnityEngine;

/// <summary>
/// Crusher: its "Body" waits waittime at the top, falls distance at downspeed, waits, and rises
/// at upspeed. CCheckPressUp on the body kills a player caught under it.
/// </summary>
public class CPressController : MonoBehaviour {

	public float waittime = 1f;
	public float distance = 3f;
	public float downspeed = 10f;
	public float upspeed = 2f;

	private Transform body;
	private Vector3 top;
	private int state;
	private float time;

	void Start() {
		body = transform.FindChild("Body");
		if(body == null) {
			body = transform;
		}
		top = body.position;
		time = waittime;
	}

	void Update() {
		if(CPlayerData.Instance.ispause) {
			return;
		}
		if(state == 0 || state == 2) {
			time -= Time.deltaTime;
			if(time <= 0) {
				state++;
			}
		} else if(state == 1) {
			body.position = Vector3.MoveTowards(body.position, top + Vector3.down * distance, downspeed * Time.deltaTime);
			if(body.position == top + Vector3.down * distance) {
				state = 2;
				time = waittime;
			}
		} else {
			body.position = Vector3.MoveTowards(body.position, top, upspeed * Time.deltaTime);
			if(body.position == top) {
				state = 0;
				time = waittime;
			}
		}
	}
}
