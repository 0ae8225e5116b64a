/*
 * On each enable, sets this object's Text from the translation manager: type 0, 1 or 2 picks the
 * string, and any other value leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUITranslationComment : MonoBehaviour {

	Text _text;

	public int type;
	
	void OnEnable(){
		_text = GetComponent<Text> ();
		if (type == 0) {
			_text.text = CTransLateSystemManager.Instance.getLoading ();
		}else if (type == 1) {
			_text.text = CTransLateSystemManager.Instance.getShop();
		}else if (type == 2) {
			_text.text = CTransLateSystemManager.Instance.getHospital();
		}
	}
}
