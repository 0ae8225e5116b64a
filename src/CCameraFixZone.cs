/*
 * Pins the main camera's CPlayerCamera while an object tagged PlayerTrigger stays in this trigger,
 * and releases it on exit, when the zone is disabled, or on every stay callback while CPlayerData
 * reports a pause. The two flags choose the mode. With isfixy false, both axes are fixed at this
 * zone's x and y. With isfixy true and isfixx false, only y is fixed. With both true, only x is
 * fixed. Release runs the same flag test, so each mode clears what it set.
 */
using UnityEngine;

public class CCameraFixZone : MonoBehaviour {
	public bool isfixy;
	public bool isfixx;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider collider)
	{

		// While paused, the release runs for any collider, not only PlayerTrigger, and returns
		// before the fix branch, so no zone can pin the camera during a pause.
		if (CPlayerData.Instance.ispause) {
			if (Camera.main == null) {
				return;
			}
			if (Camera.main.GetComponent<CPlayerCamera> () == null) {
				return;
			}

			if (!isfixy) {
				Camera.main.GetComponent<CPlayerCamera> ().setFix (false);
			}
			else if (!isfixx) {
				Camera.main.GetComponent<CPlayerCamera> ().setFixY (false);
			}
			else {
				Camera.main.GetComponent<CPlayerCamera> ().setFix (false);
				Camera.main.GetComponent<CPlayerCamera> ().setFixX(false);
			}
			return;
		}


		if(collider.tag.Equals("PlayerTrigger"))
		{
			
			if (Camera.main.GetComponent<CPlayerCamera> () == null) {
				return;
			}

			if (!isfixy) {
				Camera.main.GetComponent<CPlayerCamera> ().setFix (true, transform.position.x, transform.position.y);
			}
			else if (!isfixx) {
				Camera.main.GetComponent<CPlayerCamera> ().setFixY (true, transform.position.y);
			}
			else {
				Camera.main.GetComponent<CPlayerCamera> ().setFixX (true, transform.position.x);
			}
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider.tag.Equals("PlayerTrigger"))
		{
			if (Camera.main.GetComponent<CPlayerCamera> () == null) {
				return;
			}

			if (!isfixy) {
				Camera.main.GetComponent<CPlayerCamera> ().setFix (false);
			}
			else if (!isfixx) {
				Camera.main.GetComponent<CPlayerCamera> ().setFixY (false);
			}
			else {
				Camera.main.GetComponent<CPlayerCamera> ().setFix (false);
				Camera.main.GetComponent<CPlayerCamera> ().setFixX(false);
			}
		}
	}

	/// <summary>
	/// Clears all three modes whatever the flags say, so a zone switched off does not leave any fix
	/// behind.
	/// </summary>
	void OnDisable()
	{
		if (Camera.main == null) {
			return;
		}
		if (Camera.main.GetComponent<CPlayerCamera> () == null) {
			return;
		}

		Camera.main.GetComponent<CPlayerCamera> ().setFix (false);
		Camera.main.GetComponent<CPlayerCamera> ().setFixY (false);
		Camera.main.GetComponent<CPlayerCamera> ().setFixX(false);
	}
}
