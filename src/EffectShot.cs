/*
 * Static helpers that instantiate a prefab and activate the copy, either under a parent with an
 * identity local transform or at a world position.
 */
using UnityEngine;

public class EffectShot : MonoBehaviour {
    /// <summary>
    /// This transform of res will be parent of child
    /// </summary>
    public static GameObject Shot(GameObject res, Transform parent)
    {
        GameObject obj = Instantiate(res);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;
        // If the prefab was saved inactive, its OnEnable handlers run here, after the copy has
        // been placed.
        obj.SetActive(true);
        return obj;
    }
    public static GameObject Shot(GameObject res, Vector3 pos)
    {
        GameObject obj = Instantiate(res);
        obj.transform.position = pos;
        obj.SetActive(true);
        return obj;
    }
}
