using UnityEngine;

public class AutoRotary : MonoBehaviour {
    public Vector3 vector;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // vector is degrees per second around the local axes; Time.deltaTime makes the speed
        // independent of frame rate.
        transform.Rotate(vector*Time.deltaTime, Space.Self);
	}
}
