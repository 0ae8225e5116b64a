/*
 * Drives one item slot in the weapon and armour list from a UserWeapon record. setFrame fills
 * names, icons, prices, skill icons and strength pips, then shows or hides the buttons according
 * to the static CWeaponFrame.type mode, the equipped items and the loaded scene. popupstrength
 * checks gold and opens a confirmation popup with an attack or defence preview. stength applies
 * one upgrade step: it stores the increments in CPlayerData, bumps data.strength, saves player
 * data, shows the result popup and redraws the pips.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CUIWeaponData : MonoBehaviour {

	/// <summary>
	/// Parent transform whose children "Grade", "DisplayAtk" and "Name" receive the item texts.
	/// </summary>
	public Transform label;
	public Transform strengthprice;
	public Transform sellhprice;
	public Transform _icon;

	/// <summary>
	/// Item record shown by this slot; setFrame, popupstrength and stength all read it, and stength
	/// changes its atk and strength in place.
	/// </summary>
	public UserWeapon data;

	public Sprite onStrengthImage1;

	public Sprite onStrengthImage;

	public Image skill1;
	public Image skill2;

	private int type;

	public LeafShowUpgrade leafShowUpgrade;

	public void setFrame(){

		string weaponName = data.itemindex;
		
		transform.FindChild ("2").gameObject.SetActive (false);

		// Upgrade cost grows with each step, truncated to int: price 1000 at strength 2 gives 1000
		// * 3 * 0.5 = 1500.
		int upgradeprice = (int)(data.price * (data.strength + 1) * 0.5f);
		label.FindChild ("Grade").GetComponent<Text> ().text = "x " + CPrefabManager.Instance.weapone [data.tableindex ].GetComponent<CPrebfSettingData> ().grade;
		strengthprice.GetComponent<Text> ().text = "" + upgradeprice;
		// Sell value is a tenth of the price, truncated, so a price of 15 gives 1.
		sellhprice.GetComponent<Text> ().text = "" + (int)(data.price *0.1f);
		label.FindChild ("DisplayAtk").GetComponent<Text> ().text = GameUtil.MakeText_WeaponAtkWithUpgrade (weaponName);

		if (data.type == UserWeapon.TYPE_WEAPON) {
			label.FindChild ("Name").GetComponent<Text> ().text = CTransLateSystemManager.Instance.getTransLation (data.itemindex );
			 
			UnityEngine.Debug.Log("test ("+CTransLateSystemManager.Instance.getTransLation (data.itemindex )+")" );

			_icon.GetComponent<Image>().sprite = CPrefabManager.Instance.weapone[data.tableindex].GetComponent<CPrebfSettingData>()._icon;

			// Skill icons come from the skillbullet array of the weapon prefab's WeaponArea.
			// skill1 is turned on when there is at least one entry and skill2 when there are at
			// least two; neither is turned off in this branch.
			if(CPrefabManager.Instance.weapone [data.tableindex ].transform.FindChild ("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 0){
				skill1.gameObject.SetActive(true);
				skill1.sprite = CPrefabManager.Instance.weapone [data.tableindex ].transform.FindChild ("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet [0].GetComponent<CPlayerSkillBullet>()._skillIcon;
			}

			if(CPrefabManager.Instance.weapone [data.tableindex ].transform.FindChild ("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 1){
				UnityEngine.Debug.Log(CPrefabManager.Instance.weapone [data.tableindex ].transform.FindChild ("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length);
				skill2.gameObject.SetActive(true);
				skill2.sprite = CPrefabManager.Instance.weapone [data.tableindex ].transform.FindChild ("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet [1].GetComponent<CPlayerSkillBullet>()._skillIcon;
			}

		}else if (data.type == UserWeapon.TYPE_AMMOR) {
			label.FindChild ("Name").GetComponent<Text> ().text = CTransLateSystemManager.Instance.getTransLation (data.itemindex );
			
			AmorContent info = CGameSystemManager.Instance.GetAmorInfo (data.itemindex);
			
			_icon.GetComponent<Image> ().sprite = GameUtil.GetIconAmor (info.icon);

			skill1.gameObject.SetActive(false);
			skill2.gameObject.SetActive(false);
		}

		Vector3 position = Vector3.zero;
		// Turns on pips 1 to maxstrength and gives the first strength of them the filled sprite;
		// later pips keep their current sprite. position ends at the last pip shifted right by
		// 0.25, and stays at zero when maxstrength is 0.
		for (int i = 0; i < data.maxstrength ; i++) {
			transform.FindChild ("Strength/" + (i + 1) ).gameObject.SetActive (true);
			
			if(i+1 <= data.strength ) {
				transform.FindChild ("Strength/" + (i + 1) ).GetComponent<Image>().sprite = onStrengthImage;
			}
			position = transform.FindChild ("Strength/" + (i + 1) ).position;
			position.x += 0.25f;
		}

		transform.FindChild ("add").position = position;

		// Levels beyond the maximum show as extra markers: strength 7 with maxstrength 5 enables
		// "add/Level/1" and "add/Level/2".
		if (data.maxstrength < data.strength) {
			for (int i = 0; i < data.strength - data.maxstrength; i++) {
				transform.FindChild ("add/Level/" + (i + 1) ).gameObject.SetActive (true);
				
			}
			transform.FindChild ("add").gameObject.SetActive (true);
		}

		// The equipped weapon is the prefab at default_w_idx and the worn armour is BodyCode; both
		// are matched by name against itemindex.
		string _currentWeaponName = CPrefabManager.Instance.weapone [CPrefabManager.Instance.default_w_idx].name;
		string _currentBodyName = CPrefabManager.Instance.BodyCode;

		// In sell mode, the equipped weapon or armour gets neither button. In upgrade mode, a
		// maxed item swaps the reinforce button for child "2".
		if (CWeaponFrame.type == CWeaponFrame.TYPE_MODE_SELL) {

			transform.FindChild ("2").gameObject.SetActive (false);

			transform.FindChild ("Button_Reinforce").gameObject.SetActive (false);

			transform.FindChild ("ButtonSell").gameObject.SetActive (true);
			
			if (data.itemindex.Equals (_currentWeaponName) || data.itemindex.Equals(_currentBodyName)) {
				transform.FindChild("Button_Reinforce").gameObject.SetActive(false);
				
				transform.FindChild ("ButtonSell").gameObject.SetActive (false);
			}
			
		} else if (CWeaponFrame.type == CWeaponFrame.TYPE_MODE_UPGRADE) {
			
			transform.FindChild ("Button_Reinforce").gameObject.SetActive (true);

			transform.FindChild ("ButtonSell").gameObject.SetActive (false);

			if(data.strength >= data.maxstrength){
				transform.FindChild ("Button_Reinforce").gameObject.SetActive (false);
				transform.FindChild ("2").gameObject.SetActive (true);
			}
		} else {
			UnityEngine.Debug.Log("err");
		}

		if (data.itemindex.Equals (_currentWeaponName) || data.itemindex.Equals (_currentBodyName)) {
			transform.FindChild ("02_Button_OFF").FindChild("Label2").FindChild("Equipment").GetComponent<Text> ().text = "<color=red> " + CTransLateSystemManager.Instance.getTransLation ("ui_0016") + " </color>";
		} else {
			transform.FindChild ("02_Button_OFF").FindChild("Label2").FindChild("Equipment").GetComponent<Text> ().text = CTransLateSystemManager.Instance.getTransLation ("ui_0015");
		}

		// Outside the "main2" scene every action button is hidden. This must run after the mode
		// block so that it overrides it.
		if (!Application.loadedLevelName.Equals ("main2")) {

			transform.FindChild ("Button_Reinforce").gameObject.SetActive (false);
			
			transform.FindChild ("ButtonSell").gameObject.SetActive (false);

			transform.FindChild ("2").gameObject.SetActive (false);
		}

		leafShowUpgrade.UpdateDisplay (data);
		
	}


	/// <summary>
	/// Builds the confirmation step for an upgrade. When gold covers the cost, it passes the popup
	/// the name "stength", which matches the method below, along with the price and a preview.
	/// Otherwise it opens the gold popup.
	/// </summary>
	public void popupstrength(){
		int upgradeprice = (int)(data.price * (data.strength + 1) * 0.5f);
		string name = transform.FindChild ("Labels/Name").GetComponent<Text>().text;
		int price = int.Parse (upgradeprice.ToString());

		string weaponName = data.itemindex;

		if (CPlayerData.Instance.gold >= price) {
			string content = null;

			if(data.type == UserWeapon.TYPE_WEAPON){
				// The weapon preview shows two lines, the lowest and the highest possible result,
				// both computed from the base attack and the current strength.
				content = "<color=lime> [ATK " + data.atk + "] => [ATK " +  (data.atk + CGameSystemManager.Instance.getStrengthMinValue( CGameSystemManager.Instance.getWeaponAttack(weaponName), data.strength ) ) + "] </color>" +
					"\n\n" +
					"<color=red> [ATK " + data.atk + "] => [ATK " +  (data.atk + CGameSystemManager.Instance.getStrengthMaxValue( CGameSystemManager.Instance.getWeaponAttack(weaponName), data.strength  ) ) + "]</color>";
			}else if(data.type == UserWeapon.TYPE_AMMOR){
				AmorContent info = CGameSystemManager.Instance.GetAmorInfo (weaponName);
				content = "<color=lime> [DEF " + data.atk + "] => [DEF " +  (data.atk + CGameSystemManager.Instance.getStrengthArmor ( data.itemindex  ) ) + "] </color>";
			}else{
				Debug.LogError("err");
				content = string.Empty;
			}

			CPublicPopup.Instance.setText(this,"stength", name,price.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0012") ,content );
		}else {
			CPublicPopup.Instance.setTextGold();
		}
	}

	/// <summary>
	/// Applies one upgrade step. The increments are computed from data.strength before it is
	/// incremented, so the increment must stay below them.
	/// </summary>
	public void stength(){
		
		string weaponName = data.itemindex;

		if (data.type == UserWeapon.TYPE_WEAPON) {

			// The increment actually added comes from getGreatShopStrength, while addminA and
			// addmax keep the preview range. All three stay in CPlayerData, and the result popup
			// reads addatkA from there.
			CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatShopStrength(   CGameSystemManager.Instance.getWeaponAttack(weaponName), data.strength );
			CPlayerData.Instance.addminA = CGameSystemManager.Instance.getStrengthMinValue( CGameSystemManager.Instance.getWeaponAttack(weaponName), data.strength );
			CPlayerData.Instance.addmax = CGameSystemManager.Instance.getStrengthMaxValue( CGameSystemManager.Instance.getWeaponAttack(weaponName), data.strength);

			data.atk += CPlayerData.Instance.addatkA;
			// Replaces the text that setFrame built with the plain "ATK + " total.
			label.FindChild ("DisplayAtk").GetComponent<Text> ().text = "ATK + " + data.atk;
		} else if (data.type == UserWeapon.TYPE_AMMOR) {
			AmorContent info = CGameSystemManager.Instance.GetAmorInfo (weaponName);

			CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getStrengthArmor(data.itemindex);
			CPlayerData.Instance.addminA = CGameSystemManager.Instance.getStrengthArmor(data.itemindex);
			// For armour the applied value, addatkA and addminA are all getStrengthArmor, and
			// addmax is one more.
			CPlayerData.Instance.addmax = CGameSystemManager.Instance.getStrengthArmor(data.itemindex) + 1;
			data.atk += CGameSystemManager.Instance.getStrengthArmor(data.itemindex);
			label.FindChild ("DisplayAtk").GetComponent<Text> ().text = "DEF + " + data.atk;


		} else {
			Debug.LogError("err");
		}

		data.strength++;

		if (data.strength >= data.maxstrength) {
			transform.FindChild ("Button_Reinforce").gameObject.SetActive (false);
			transform.FindChild ("2").gameObject.SetActive (true);
		}

		transform.root.GetComponent<CUIController> ().setAniPlay ();
		
		// The price is recomputed with the new strength: price 1000, now at strength 3, gives
		// 2000.
		int upgradeprice = (int)(data.price * (data.strength + 1) * 0.5f);

		strengthprice.GetComponent<Text> ().text = "" + upgradeprice;
		


		// Saves after atk and strength have been changed, so the stored data includes this step.
		CGameSystemManager.Instance.writePlayerData();

		// The result popup is turned on before setData so that its Item is filled with this slot.
		Transform popupGreat = transform.root.FindChild ("PopUpUI").FindChild ("Popup_Item_R");
		popupGreat.gameObject.SetActive (true);
		popupGreat.FindChild ("Popup_Item_R/Item").GetComponent<CUIPopupdatasetting> ().setData (this);

		if (data.type == UserWeapon.TYPE_WEAPON) {
			// Pushes the new attack to the equipped weapon instance only when this slot is the
			// equipped item; armour recalculates the player defence from what is worn.
			if (data.itemindex.Equals (CPrefabManager.Instance.default_weapone.name)) {
				CPrefabManager.Instance.default_weapone.transform.FindChild ("WeaponArea").GetComponent<CCheckWeapontoMob>().atk =  data.atk;
			}
			popupGreat.FindChild ("Popup_Item_R/Item/Labels/DisplayAtk").GetComponent<Text> ().text = "ATK + " + data.atk;
			popupGreat.FindChild ("Popup_Item_R/Item/Labels/AddAtk").GetComponent<Text> ().text = "<color=lime>( +" + CPlayerData.Instance.addatkA + " ) </color>";
			
			label.FindChild ("Name").GetComponent<Text> ().text = CTransLateSystemManager.Instance.getTransLation (data.itemindex );
			
			
		}else if (data.type == UserWeapon.TYPE_AMMOR) {

			// Armour defence is recalculated for the player as a whole instead of being written to
			// one object.
			CPlayerController.CalDefence();
			popupGreat.FindChild ("Popup_Item_R/Item/Labels/DisplayAtk").GetComponent<Text> ().text = "DEF + " + data.atk;
			popupGreat.FindChild ("Popup_Item_R/Item/Labels/AddAtk").GetComponent<Text> ().text = "<color=lime>( +" + CPlayerData.Instance.addatkA + " ) </color>";

			label.FindChild ("Name").GetComponent<Text> ().text = CTransLateSystemManager.Instance.getTransLation (data.itemindex );

		}else {
			Debug.LogError("err");
		}

		// Redraws the pips in the same way as setFrame, so the newly reached level appears filled.
		Vector3 position = Vector3.zero;
		for (int i = 0; i < data.maxstrength ; i++) {

			transform.FindChild ("Strength/" + (i + 1) ).gameObject.SetActive (true);
			if(i+1 <= data.strength ) {
				transform.FindChild ("Strength/" + (i + 1) ).GetComponent<Image>().sprite = onStrengthImage;
			}
			position = transform.FindChild ("Strength/" + (i + 1) ).position;
			position.x += 0.25f;
		}
		
		transform.FindChild ("add").position = position;
		
		if (data.maxstrength < data.strength) {
			for (int i = 0; i < data.strength - data.maxstrength; i++) {
				transform.FindChild ("add/Level/" + (i + 1) ).gameObject.SetActive (true);
				
			}
			transform.FindChild ("add").gameObject.SetActive (true);	
		}
		

		if (data.strength >= data.maxstrength) {
			transform.FindChild ("Button_Reinforce").gameObject.SetActive (false);
			transform.FindChild ("2").gameObject.SetActive (true);
		}
	}
}
