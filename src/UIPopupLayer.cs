/*
 * Gives each popup Back-key handling. Every enabled popup adds itself to nowPopup and removes
 * itself when disabled, so the last entry is the topmost popup. Only that popup reacts to Escape.
 * It closes itself through its CCloseAnimation when one is set, and otherwise by its own name,
 * with rules that depend on the scene. Outside scene 0, a Back press also unpauses the game.
 */
using UnityEngine;

public class UIPopupLayer : MonoBehaviour {
    public CCloseAnimation close;
    /// <summary>
    /// Static and shared by all popups: it holds the frame of the last handled Back press, so one
    /// press closes only one popup.
    /// </summary>
    static int backframe = -1;
    

    // Update is called once per frame
    void Update() {
        // Back key 구현
        if (Input.GetKeyDown(KeyCode.Escape) && backframe != Time.frameCount &&
        CGameSystemManager.Instance.nowPopup.Count > 0 &&
        CGameSystemManager.Instance.nowPopup[CGameSystemManager.Instance.nowPopup.Count - 1] == this) {
            // Recorded before closing. Closing the top popup can remove it from nowPopup, so the
            // popup below becomes top, and without this check its Update in the same frame would
            // close it too.
            backframe = Time.frameCount;
            // Scene index 0 has its own set of popup names; TrainingRoom and all other scenes are
            // handled below.
            if (Application.loadedLevel == 0) {
                if (close != null) {
                    close.close();
                } else {
                    if (transform.name.Equals("Public_Popup")) {
                        CPublicPopup.Instance.cancel();
                    } else if (transform.name.Equals("HeroNote")) {
                        gameObject.SetActive(false);
                    } else if (transform.name.Equals("Back")) {
                        gameObject.SetActive(false);
                    } else if (transform.name.Equals("Info")) {
                        transform.root.GetComponent<CUIController>().closeAllPopup();
                    } else if (transform.name.Equals("Map")) {
                        transform.root.GetComponent<CUIController>().closeAllPopup();
                        transform.FindChild("MenuFrame/Label/TimeLap").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
                    }
                }
            } else if (Application.loadedLevelName.Equals("TrainingRoom")) {
                if (close != null) {
                    close.close();
                } else {
                    if (transform.name.Equals("Public_Popup")) {
                        CPublicPopup.Instance.cancel();
                    } else if (transform.name.Equals("Back")) {
                        gameObject.SetActive(false);
                    }
                }
                // In TrainingRoom, every handled Back press unpauses the training player,
                // whichever branch ran.
                GameObject.Find("Player").GetComponent<CPlayer_Training>().setunpause();
            } else {
                if (close != null) {
                    close.close();
                } else {
                    if (transform.name.Equals("Public_Popup")) {
                        CPublicPopup.Instance.cancel();
                    } else if (transform.name.Equals("Back")) {
                        gameObject.SetActive(false);
                    } else if (transform.name.Equals("Hospital")) {
                        transform.root.GetComponent<CUIController>().closeAllPopup();
                    } else if (transform.name.Equals("Shop")) {
                        transform.root.GetComponent<CUIController>().closeAllPopup();
                    } else if (transform.name.Equals("Info")) {
                        transform.root.GetComponent<CUIController>().closeAllPopup();
                    }
                }
                // In other scenes, every handled Back press also unpauses through the root
                // controller.
                transform.root.GetComponent<CUIController>().setunPause();
            }
            // Removes the entry even when no branch above deactivated the object, so the next
            // Escape goes to the popup beneath.
            CGameSystemManager.Instance.nowPopup.Remove(this);
        }
    }

    private void OnEnable() {
        // Registration is skipped while the manager instance is null, so a popup enabled before
        // the manager exists is never the top entry.
        if (CGameSystemManager.Instance != null) {
            CGameSystemManager.Instance.nowPopup.Add(this);
        }
    }

    private void OnDisable() {
        if (CGameSystemManager.Instance != null) {
            CGameSystemManager.Instance.nowPopup.Remove(this);
        }
    }
}
