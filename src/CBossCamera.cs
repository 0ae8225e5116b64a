using UnityEngine;

public class CBossCamera : MonoBehaviour {
    public Transform fallowpoint;
    private Vector3 pos;
	// Use this for initialization
	void Start () {
        pos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // The camera only moves left: it follows the point when the point is further left, and
        // keeps its y and z from Start.
        if( fallowpoint.position.x < transform.position.x)
        {
            pos.x = fallowpoint.position.x;
            transform.position = pos;
        }
	}
}
