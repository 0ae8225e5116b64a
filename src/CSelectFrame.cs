using UnityEngine;

public class CSelectFrame : MonoBehaviour {
    public Transform _SelectFrame;
	// Use this for initialization
	void Start () {
	    if(_SelectFrame == null){
            // An unset frame is borrowed from the first sibling's SelectButton, so that instance
            // must have it assigned.
            _SelectFrame = transform.parent.parent.GetChild(0).FindChild("SelectButton").GetComponent<CSelectFrame>()._SelectFrame;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void pick()
    {
        // Only y follows the picked row; x and z keep the frame's column.
        _SelectFrame.position = new Vector3(_SelectFrame.position.x , transform.parent.position.y, _SelectFrame.position.z);
    }
}
