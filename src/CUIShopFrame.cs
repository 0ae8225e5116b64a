/*
 * Shop entry. On Awake, a slot of 0 or more takes its item index from the shop list unless that
 * entry is empty, then fills the translated name and the price labels from that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIShopFrame : MonoBehaviour {
	public int slot = -1;
	public string index;
	public Text _name;
	public Text _price;

	void Awake() {
		if(slot >= 0 && !string.IsNullOrEmpty(CGameSystemManager.Instance.getShopIndex()[slot])) {
			index = CGameSystemManager.Instance.getShopIndex()[slot];
		}
		if(_name != null) {
			_name.text = CTransLateSystemManager.Instance.getTransLation(index);
		}
		if(_price != null) {
			_price.text = getPrice().ToString();
		}
	}

	public int getPrice() {
		return CGameSystemManager.Instance.getWeaponPrice(index);
	}
}
