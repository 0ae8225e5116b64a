/*
 * Lets each language entry select itself, where the entry is a child of a Text whose object name
 * is compared with laniso. setLanague stores the label text and parent name in
 * CTransLateSystemManager, calls CUILoadingFromCDN.Instance.write, and moves the shared onbutton
 * marker onto this entry with the same caption. OnEnable repeats the marker move for the entry
 * matching the saved laniso.
 */
using UnityEngine;

public class CUIChangeLangague : MonoBehaviour {

    public Transform onbutton;

    void OnEnable()
    {
        if (CTransLateSystemManager.Instance.laniso.Equals(transform.parent.name))
        {
            CTransLateSystemManager.Instance.langauge = transform.parent.GetComponent<UnityEngine.UI.Text>().text;
            onbutton.position = transform.position;
            onbutton.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = transform.parent.GetComponent<UnityEngine.UI.Text>().text;
        }
    }

    
    public void setLanague()
    {
        CTransLateSystemManager.Instance.langauge = transform.parent.GetComponent<UnityEngine.UI.Text>().text;
        CTransLateSystemManager.Instance.laniso = transform.parent.name;
        Debug.Log("★[CUIChangeLangague > setLanague] " + CTransLateSystemManager.Instance.laniso);

        CUILoadingFromCDN.Instance.write();


        onbutton.position = transform.position;
        onbutton.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = transform.parent.GetComponent<UnityEngine.UI.Text>().text;
    }
}
