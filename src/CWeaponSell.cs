/*
 * Sell button on one item row. It reads the row's name and shown price and opens the shared
 * confirmation popup. It passes the popup the CWeaponFrame three parents up, the method name
 * "deleteFrame", the row and the sell action.
 */
using UnityEngine;
using UnityEngine.UI;

public class CWeaponSell : MonoBehaviour {
    public GameObject frame;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    public void pressSell() {
        string name = frame.transform.FindChild("Labels/Name").GetComponent<Text>().text;
        CPublicPopup.Instance.setTextobject(transform.parent.parent.parent.GetComponent<CWeaponFrame>(), "deleteFrame",
            frame, name, transform.parent.FindChild("DisplayPrice").GetComponent<Text>().text, Const.ACTION_SELL);
    }
}
