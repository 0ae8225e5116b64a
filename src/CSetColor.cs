using UnityEngine;

/// <summary>
/// Forces the sprite colour every frame, so it wins over any other colour changes.
/// </summary>
public class CSetColor : MonoBehaviour {

	public Color color;

	private SpriteRenderer sr;

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		sr.color = color;
	}
}
