using UnityEngine;

public class UnitPhysics : MonoBehaviour {

	public bool isGround = false;

	void OnCollisionEnter(Collision coll) {
		CheckGround(coll);
	}

	void OnCollisionStay(Collision coll) {
		CheckGround(coll);
	}

	void OnCollisionExit(Collision coll) {
		isGround = false;
	}

	/// <summary>
	/// Ground is a body touched from above while not rising, so the contact kept just after a jump
	/// does not land it again.
	/// </summary>
	void CheckGround(Collision coll) {
		if (coll.transform.position.y > transform.position.y) return;
		if (GetComponent<Rigidbody>().velocity.y > 0f) return;
		isGround = true;
		GetComponent<Unit>().Land();
	}
}
