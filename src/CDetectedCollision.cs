using UnityEngine;

public class CDetectedCollision : MonoBehaviour {

	private bool isDetected = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collider) {

		// The flag lets the bat hear about the ground only once, even if more ground colliders are
		// touched.
		if( !isDetected && collider.tag.Equals("Ground") ) {

			// Expects the bat component two levels up: this object sits under Body, and Body sits
			// under the bat.
			transform.parent.parent.GetComponent<CEnemyBat>().DetectedGround();

			// 땅이 체크 되었음을 체크~
			isDetected = true;
		}
	}
}
