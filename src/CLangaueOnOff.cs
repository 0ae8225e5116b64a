/*
 * Each frame, shows every listed object when laniso matches CTransLateSystemManager's current code
 * and hides them otherwise, so language-specific objects follow a language switch without further
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class CLangaueOnOff : MonoBehaviour {

    public List<GameObject> obejcts = new List<GameObject> ();
    public string laniso = "ko";
	
	// Update is called once per frame
	void Update () {
        if (laniso.Equals(CTransLateSystemManager.Instance.laniso))
        {
            for (int i = 0; i < obejcts.Count; i++)
                obejcts[i].SetActive(true);
        }
        else
        {
            for (int i = 0; i < obejcts.Count; i++)
                obejcts[i].SetActive(false);
        }
	}
}
