/*
 * While this object is active, it hides _target and _ondisable. When this object is disabled, it
 * shows them again, except that a target named "Close" is set to the field b instead.
 */
using UnityEngine;

public class OndisableObject : MonoBehaviour {
    public GameObject _target;
    public GameObject _ondisable;
    private bool b;

    // Use this for initialization
    void Start() {


    }

    // Update is called once per frame
    void Update() {

    }

    void OnEnable() {
        if (_target != null)
            _target.SetActive(false);
        if (_ondisable != null)
            _ondisable.SetActive(false);
    }

    void OnDisable() {
        if (_target != null) {
            if (_target.name.Equals("Close")) {
                _target.SetActive(b);
            } else {
                _target.SetActive(true);
            }
        }
        if (_ondisable != null)
            _ondisable.SetActive(true);
    }
}
