/*
 * Moves the object back and forth from where it started: x sweeps 0 to x_length and y sweeps 0 to
 * y_length, each at its own speed. With x_speed 1 and x_length 1, x is 0.5 at 1.5 seconds.
 */
using UnityEngine;

public class Rulemovement : MonoBehaviour {
    private Vector3 oldPostion;
    public float y_length = 1;
    public float y_speed = 1;
    public float x_length = 1;
    public float x_speed = 1;
	// Use this for initialization
	void Start () {
        // The base point is taken once, so later moves made by other code are overwritten each
        // frame.
        oldPostion = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        float x = Mathf.PingPong(Time.time * x_speed, x_length);
        float y = Mathf.PingPong(Time.time * y_speed, y_length);
        transform.position = oldPostion + new Vector3(x, y, 0);
	}
}
