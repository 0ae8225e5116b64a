using UnityEngine;
using UnityEngine.UI;
public class CFillAmountControll : MonoBehaviour {
	Image _image;
	public float _Amount = 1;
	// Use this for initialization
	void Start () {
		_image = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		// This is written every frame, so _Amount can be animated or set from elsewhere; values
		// outside 0 to 1 are clamped by Image.
		_image.fillAmount = _Amount;
	}
}
