using UnityEngine;

public class BillboardComponet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.LookAt(Camera.main.transform);
		// LookAt points the forward axis at the camera, so turning 180 degrees makes the front
		// face the viewer; this is set once only.
		transform.Rotate(0,180,0);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
