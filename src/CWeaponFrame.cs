/*
 * Keeps a vertical column of item rows in step with the player's owned items, filtered by the
 * static itemType. Other code raises the static changed flag. The next Update rebuilds the
 * filtered list, adds or destroys child rows until the counts match, and then binds each row to
 * its item by position. deleteFrame removes one item and its row, moves the rows below it up by
 * one row spacing, and saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class CWeaponFrame : MonoBehaviour {

    public const int TYPE_MODE_SELL = 2;
    public const int TYPE_MODE_UPGRADE = 1;
    public GameObject prefb;
    public Transform select;
    private List<GameObject> frames = new List<GameObject>();
    public static int type;
    /// <summary>
    /// Filter used by FillListByTIemType: weapons, armor, or all items.
    /// </summary>
    public static int itemType = 0;
    /// <summary>
    /// Static, so any code can request a rebuild. It is cleared as soon as Update sees it, so one
    /// request gives one rebuild.
    /// </summary>
    public static bool changed = false;

    private int prevtype = 0; //0: weapone 1: armor 2:custom

    List<UserWeapon> listSelected;

    /// <summary>
    /// An unknown itemType logs an error and falls back to the full owned list.
    /// </summary>
    private void FillListByTIemType() {
        listSelected = null;

        if (itemType == UserWeapon.TYPE_WEAPON) listSelected = CPrefabManager.Instance.GetUserItemWeapon();
        else if (itemType == UserWeapon.TYPE_AMMOR) listSelected = CPrefabManager.Instance.GetUserItemAmmor();
        else if (itemType == UserWeapon.TYPE_ALL) listSelected = CPrefabManager.Instance.userweapons;
        else {
            Debug.LogError("err");
            listSelected = CPrefabManager.Instance.userweapons;
        }
    }

    // Update is called once per frame
    private void Update() {
        if (changed) {
            changed = false;
            FillListByTIemType();
            if (listSelected.Count > transform.childCount) {
                for (int i = transform.childCount; i < listSelected.Count; i++) {
                    GameObject left_frame = Instantiate(prefb);
                    left_frame.transform.parent = transform;
                    // After parenting, childCount includes the new row, so row n sits at y = -154
                    // - 218n. For example, the third row (n = 2) sits at y = -590.
                    left_frame.transform.localPosition = new Vector3(-163f, -154 - (transform.childCount - 1) * 218, 0); ;
                    left_frame.transform.localScale = new Vector3(107.2738f, 147.7245f, 0);
                    frames.Add(left_frame);
                }
            } else if (listSelected.Count < transform.childCount) {
                // Destroys trailing children from the last one backward until the child count
                // equals the list size.
                for (int i = transform.childCount; i > listSelected.Count; i--) {
                    GameObject g = transform.GetChild(i - 1).gameObject;
                    frames.Remove(g);
                    DestroyImmediate(g);
                }
            }
            //갯수만큼 행이 변경되었으므로, 데이터 수정 작업을 진행
            for (int i = 0; i < listSelected.Count; i++) {
                // Rows are matched to items by child order, so every shown row gets fresh data
                // even when no rows were added or removed.
                transform.GetChild(i).GetComponent<CUIWeaponData>().data = listSelected[i];
                transform.GetChild(i).GetComponent<CUIWeaponData>().setFrame();
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    public void popupdelete(GameObject g) {
        
    }

    /// <summary>
    /// Removes the item from the owned list and destroys its row. Rows after it move up 218, the
    /// spacing Update lays rows out with, so the column closes the gap. If the row is not in
    /// frames, the index stays 0.
    /// </summary>
    public void deleteFrame(GameObject g) {
        CUIWeaponData cwd = g.GetComponent<CUIWeaponData>();
        UserWeapon uw = cwd.data;
        CPrefabManager.Instance.userweapons.Remove(uw);
        int i = 0;
        for (int k = 0; k < frames.Count; k++) {
            if (frames[k] == g) i = k;
        }
        frames.Remove(g);
        DestroyImmediate(g);
        for (int j = i; j < frames.Count; j++) {
            frames[j].transform.localPosition += Vector3.up * 218;
        }
        CGameSystemManager.Instance.writePlayerData();
    }
}
