using UnityEngine;

/// <summary>
/// Overwrites the rigidbody velocity every frame, so outside forces never build up.
/// </summary>
public class CVelocityController : MonoBehaviour {
	
	public Vector3 direction; 
	public float power;
	
	private Rigidbody _rigidbody; 


	// Use this for initialization
	void Start () {
		_rigidbody = GetComponent<Rigidbody>(); 
	}
	
	// Update is called once per frame
	void Update () {
		_rigidbody.velocity = direction * power;
	}

}
