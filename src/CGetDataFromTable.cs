/*
 * Drives one UI element, a Text, an Image or a group of child objects, from shared game state,
 * picking the value to show by comparing the inspector string prompt against a long chain of fixed
 * keys. Update re-evaluates the chosen key every frame. OnEnable handles an overlapping set of
 * keys, plus several that only need drawing when the element is shown, such as match results,
 * skill icons and next-class stats. Both read the singletons for player data, prefabs, game
 * tables, translation and the Photon network. Both share the idx and n caches, so a value drawn by
 * one is skipped by the other's guard until it changes. Many stat keys build a table key from the
 * body entry and a two-digit level and look it up in CGameSystemManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CGetDataFromTable : MonoBehaviour {

	/// <summary>
	/// Matched with exact, case-sensitive Equals against every key in Update and OnEnable. A value
	/// that matches no key leaves the element unchanged. Each component is meant to carry one key,
	/// because idx and n hold a single cached value.
	/// </summary>
	public string prompt;
	/// <summary>
	/// Last drawn numeric value (body index, weapon index, level, gold, hit points, counts) used to
	/// skip redundant redraws. It starts at -2 so the first pass redraws unless the compared value
	/// happens to equal -2.
	/// </summary>
	int idx = -2;
	/// <summary>
	/// Last drawn string value (class key, save time, stage prefix, other player's class). It
	/// starts empty, so a lookup that yields an empty string is treated as already drawn.
	/// </summary>
	string n = string.Empty;

	// Update is called once per frame
	void Update () {
				// Runs before the key chain on every frame and handles "potion0" to "potion4" and
				// "potionprice0" to "potionprice4", one slot per loop index.
				for (int i=0; i<5; i++) {
						if (prompt.Equals ("potion" + i)) {
								// "D3" pads to three digits, e.g. a count of 7 shows "007"; larger
								// counts show more digits.
								GetComponent<Text> ().text = CPlayerData.Instance.potions [i].ToString ("D3");
						}
						if (prompt.Equals ("potionprice" + i)) {
								GetComponent<Text> ().text = CGameSystemManager.Instance.getPotionPrice (i);
						}
				}
				if (prompt.Equals ("playericon")) {
						// Shows the icon for the current body index and redraws only when that
						// index changes.
						if (idx == CPrefabManager.Instance.default_b_idx)
								return;
						GetComponent<Image> ().sprite = CPrefabManager.Instance.playericon [CPrefabManager.Instance.default_b_idx];
						idx = CPrefabManager.Instance.default_b_idx;
				} else if (prompt.Equals ("playernexticon")) {
						if (idx == CPrefabManager.Instance.default_b_idx)
								return;
						// Reads the slot after the current body index; if that slot holds no icon
						// nothing is drawn and idx stays unchanged, so the check repeats every
						// frame.
						if (CPrefabManager.Instance.playericon [CPrefabManager.Instance.default_b_idx + 1] == null)
								return;
						GetComponent<Image> ().sprite = CPrefabManager.Instance.playericon [CPrefabManager.Instance.default_b_idx + 1];
						// idx stores the current body index, not the next one, so the guard above
						// compares against the value that produced this icon.
						idx = CPrefabManager.Instance.default_b_idx;
				} else if (prompt.Equals ("wincountme")) {
						// No cache guard: the win/loss line is rebuilt every frame, e.g. 3 wins
						// and 2 losses gives "W3/L2".
						GetComponent<Text> ().text = "W" + CPlayerData.Instance.wincount + "/L" + CPlayerData.Instance.losecount;
				} else if (prompt.Equals ("gametime")) {
						// The timer is frozen while a next-level progress object exists and is
						// skipped until the network controller singleton exists.
						if (CPlayerData.Instance.nextlevelprogress != null)
								return;

						if (CNetWorkPlayerController.Instance == null)
								return;

						// The cast truncates toward zero, so 12.9 seconds shows "12".
						GetComponent<Text> ().text = ((int)CNetWorkPlayerController.Instance.gametime).ToString ();
				} else if (prompt.Equals ("playeruiicon")) {
						if (idx == CPrefabManager.Instance.default_b_idx)
								return;
						if (CPrefabManager.Instance.playeruiicon != null)
								GetComponent<Image> ().sprite = CPrefabManager.Instance.playeruiicon [CPrefabManager.Instance.default_b_idx];
						idx = CPrefabManager.Instance.default_b_idx;
				} else if (prompt.Equals ("nextpage")) {
						// The next button is hidden once pageindex reaches pagecount(), and the
						// prev button is hidden at page 0; both checks run every frame.
						if (CPhotonNetWorkRoom.Instance.pageindex >= CPhotonNetWorkRoom.Instance.pagecount ()) {
								transform.FindChild ("next").gameObject.SetActive (false);
						} else {
								transform.FindChild ("next").gameObject.SetActive (true);
						}
						if (CPhotonNetWorkRoom.Instance.pageindex <= 0) {
								transform.FindChild ("prev").gameObject.SetActive (false);
						} else {
								transform.FindChild ("prev").gameObject.SetActive (true);
						}
						// The label shows the page one-based, so pageindex 0 displays "1".
						transform.FindChild ("Name (5)").GetComponent<Text> ().text = "" + (CPhotonNetWorkRoom.Instance.pageindex+1);
				} else if (prompt.Equals ("playergold")) {
						// Gold is drawn as per-digit child objects rather than a Text, and the
						// whole rebuild is skipped while gold equals the cached value.
						if (idx == CPlayerData.Instance.gold)
								return;
						// soundcheck counts changed digits to stagger their animations; check
						// records whether any digit changed or the total is zero, which decides
						// whether the sound plays.
						int soundcheck = 0;
						bool check = false;
						// i walks the decimal places 1, 10, ... 10000000, eight places in all,
						// each matching a child of "Fonts" named by that number.
						for (int i=1; i<10000001; i*=10) {
								// When gold has no digit at this place (e.g. gold 305 and i =
								// 1000), all digit children of the place are hidden and the place
								// itself is turned off.
								if (CPlayerData.Instance.gold / i <= 0) {
										for (int j=0; j<transform.FindChild("Fonts").FindChild (i+"").childCount; j++) {
												transform.FindChild ("Fonts").FindChild (i+"").GetChild (j).gameObject.SetActive (false);
										}
										transform.FindChild ("Fonts").FindChild (i+"").gameObject.SetActive (false);
								} else {
										// Compares this place's digit with the same place in
										// prevgold. For gold 305 against prevgold 300, place 1
										// gives 5 vs 0 and animates, while places 10 and 100 give
										// 0 vs 0 and 3 vs 3 and are drawn statically.
										if (CPlayerData.Instance.gold / i % 10 != CPlayerData.Instance.prevgold / i % 10) {
												// Each changed digit starts its count animation 0.1
												// seconds after the previous changed one, counted
												// from the lowest place up.
												transform.FindChild ("Fonts").FindChild (i+"").GetComponent<CCountingAnimation>().resultcounting(CPlayerData.Instance.gold / i % 10,soundcheck*0.1f);
												soundcheck ++;
												check = true;
										} else {
												for (int j=0; j<transform.FindChild("Fonts").FindChild (i+"").childCount; j++) {
														transform.FindChild ("Fonts").FindChild (i + "").GetChild (j).gameObject.SetActive (false);
												}
												// An unchanged digit is shown directly by activating
												// the child named after the digit value, e.g. "3",
												// after hiding its siblings.
												transform.FindChild ("Fonts").FindChild (i + "").FindChild ((CPlayerData.Instance.gold / i % 10) + "").gameObject.SetActive (true);
										}
										transform.FindChild ("Fonts").FindChild (i+"").gameObject.SetActive (true);
								}
						}
						// At zero or below the loop above has already hidden every place. This
						// block clears their digit children and shows a single "0" in the ones
						// place, so the counter never ends up blank.
						if (CPlayerData.Instance.gold <= 0) {
								for (int i=1; i<10000001; i*=10) {
										for (int j=0; j<transform.FindChild("Fonts").FindChild (i+"").childCount; j++) {
												transform.FindChild ("Fonts").FindChild (i + "").GetChild (j).gameObject.SetActive (false);
										}
								}
								transform.FindChild ("Fonts").FindChild ("1").gameObject.SetActive (true);
								transform.FindChild ("Fonts").FindChild ("1").FindChild ("0").gameObject.SetActive (true);
								check=true;
						}
						if (check) {
								// If the sound source is muted, the first change only unmutes it
								// instead of playing; later changes play normally.
								if(!transform.FindChild("Sound").GetComponent<AudioSource>().mute)
									transform.FindChild("Sound").GetComponent<AudioSource>().Play();
								else
									transform.FindChild("Sound").GetComponent<AudioSource>().mute=false;
						}
						// prevgold must be updated after the digit comparison; otherwise every
						// place would compare equal and no animation would ever run.
						CPlayerData.Instance.prevgold = CPlayerData.Instance.gold;
						idx = CPlayerData.Instance.gold;
				} else if (prompt.Equals ("Dia")) {
						if (idx == CPlayerData.Instance.dia)
								return;
						GetComponent<Text> ().text = "" + CPlayerData.Instance.dia;
						idx = CPlayerData.Instance.dia;
				} else if (prompt.Equals ("lastsave")) {
						// The save time string is cached in n, so the text is set only when the
						// CDN loader's saved time changes.
						if (n.Equals (CUILoadingFromCDN.Instance.vd.savedtime))
								return;
						GetComponent<Text> ().text = CUILoadingFromCDN.Instance.vd.savedtime;
						n = CUILoadingFromCDN.Instance.vd.savedtime;
				} else if (prompt.Equals ("jobicon")) {
						// Table key built from the body entry and the two-digit level, e.g. an
						// entry "X" at level 7 gives "X_07".
						string classname = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");
						if (n.Equals (classname))
								return;
						
						string markName = null;
						
						markName = CGameSystemManager.Instance.GetGradeMark (classname);
						// An empty grade mark returns before n is updated, so the lookup is
						// retried every frame until a mark exists.
						if (markName.Equals (string.Empty))
								return;
						
						// The sprite is loaded by name from a Resources folder, so the mark name
						// must match an asset path under "Grademark".
						Sprite img = Resources.Load<Sprite> ("Grademark/" + markName);
						GetComponent<Image> ().sprite = img;
						n = classname;
				} else if (prompt.Equals ("jobicon_other")) {
						PhotonPlayer[] others = PhotonNetwork.otherPlayers;
						if (others.Length <= 0)
								return ;
						// Reads the first other player's "class" custom property. A missing
						// property concatenates to an empty string, which equals n's initial
						// value, so nothing is loaded until it is set.
						string classname = "" +others[0].CustomProperties["class"] ;
						if (n.Equals (classname))
								return;
						
						Sprite img = Resources.Load<Sprite> ("Grademark/" + classname);
						GetComponent<Image> ().sprite = img;
						n = classname;
				} else if (prompt.Equals ("nextLevel")) {
						if (idx == CPlayerData.Instance.lv)
								return;
						// Shows the level after the current one, cached on the current level, so
						// level 4 shows "5".
						GetComponent<Text> ().text = "" + (CPlayerData.Instance.lv+1);
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("TrainningCount")) {
						if (idx == CPlayerData.Instance.trainningcount)
								return;
						GetComponent<Text> ().text = "B - " + CPlayerData.Instance.trainningcount;
						idx = CPlayerData.Instance.trainningcount;
				} else if (prompt.Equals ("TicketCount")) {
						if (idx == CPlayerData.Instance.ticektcount)
								return;
						GetComponent<Text> ().text = "" + CPlayerData.Instance.ticektcount;
						idx = CPlayerData.Instance.ticektcount;
				} else if (prompt.Equals ("playername")) {
						// The element hides itself once a player name exists; being inactive, it
						// stops receiving Update.
						if (CPlayerData.Instance.playername.Length > 0)
							gameObject.SetActive(false);

				} else if (prompt.Equals ("langauge")) {
						GetComponent<Text> ().text = CTransLateSystemManager.Instance.langauge;
				} else if (prompt.Equals ("Laptime")) {
						// laptime is in milliseconds and is shown as mm:ss, e.g. 125000 becomes
						// "02:05"; 100 minutes or more shows three minute digits.
						GetComponent<Text> ().text = (CPlayerData.Instance.laptime / (60000)).ToString ("D2") + ":" + (CPlayerData.Instance.laptime / 1000 % 60).ToString ("D2");
				} else if (prompt.Equals ("timesheet1")) {
						// The scene name is split on '_' and only the part before the first
						// underscore is used as the stage key; checktime is in seconds, so 125
						// shows "02:05".
						string[] name = Application.loadedLevelName.Split ('_');
						int checktime1 = CGameSystemManager.Instance.getTimeSheet (name [0], 1);
						GetComponent<Text> ().text = (checktime1 / 60).ToString ("D2") + ":" + (checktime1 % 60).ToString ("D2");
				} else if (prompt.Equals ("timesheet2")) {
						string[] name = Application.loadedLevelName.Split ('_');
						int checktime2 = CGameSystemManager.Instance.getTimeSheet (name [0], 2);
						GetComponent<Text> ().text = (checktime2 / 60).ToString ("D2") + ":" + (checktime2 % 60).ToString ("D2");
				} else if (prompt.Equals ("timesheet3")) {
						string[] name = Application.loadedLevelName.Split ('_');
						int checktime3 = CGameSystemManager.Instance.getTimeSheet (name [0], 3);
						GetComponent<Text> ().text = (checktime3 / 60).ToString ("D2") + ":" + (checktime3 % 60).ToString ("D2");
				} else if (prompt.Equals ("Finishlap")) {
						GetComponent<Text> ().text = (CPlayerData.Instance.finishlaptime / (60000)).ToString ("D2") + ":" + (CPlayerData.Instance.finishlaptime / 1000 % 60).ToString ("D2");
				} else if (prompt.Equals ("skillname")) {
						if (idx == CPrefabManager.Instance.default_b_idx)
								return;
						// The skill name is indexed by body index and redrawn only when that index
						// changes.
						GetComponent<Text> ().text = CGameSystemManager.Instance.skillname [CPrefabManager.Instance.default_b_idx];
						idx = CPrefabManager.Instance.default_b_idx;
				} else if (prompt.Equals ("pName")) {
						// The guard and cache use the level even though the text depends on the
						// body index, so a body change at the same level does not redraw.
						if (idx == CPlayerData.Instance.lv)
								return;
						GetComponent<Text> ().text = CTransLateSystemManager.Instance.getTransLation (CGameSystemManager.Instance.JobList [CPrefabManager.Instance.default_b_idx]);
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("pNamenext")) {
						// jobindex is the next job index, clamped to the current one at the end of
						// JobList. This branch redraws every frame.
						int jobindex = CPrefabManager.Instance.default_b_idx+1;
						if(jobindex >= CGameSystemManager.Instance.JobList.Count)
							jobindex = CPrefabManager.Instance.default_b_idx;
						GetComponent<Text>().text = CTransLateSystemManager.Instance.getTransLation(CGameSystemManager.Instance.JobList[jobindex]);

				} else if (prompt.Equals ("playerhp")) {
						// Hit points drive an Image fill rather than text, and updates happen only
						// when the current value changes.
						if (idx == CPlayerData.Instance.playerHitPoint)
								return;

						// Fill is current over max as floats, e.g. 30 of 120 gives 0.25.
						GetComponent<Image> ().fillAmount =  (float)CPlayerData.Instance.playerHitPoint  /  (float)CPlayerData.Instance.playerMaxHitPoint;
						// After the fill changes, the CUIController on the root object is told to
						// refresh its own hit point display.
						transform.root.GetComponent<CUIController> ().setPlayerHitPoint ();
						idx = CPlayerData.Instance.playerHitPoint;
				} else if (prompt.Equals ("MaxHitpoint")) {
						if (idx == CPlayerData.Instance.playerMaxHitPoint)
								return;
						// While connected to Photon the maximum is displayed ten times larger. The
						// cache keeps the raw maximum, so connecting or disconnecting alone does
						// not trigger a redraw.
						int shownmax = CPlayerData.Instance.playerMaxHitPoint;
						if(PhotonNetwork.connected == true){
							shownmax = CPlayerData.Instance.playerMaxHitPoint * 10;
						}
						GetComponent<Text> ().text = shownmax.ToString ();
						idx = CPlayerData.Instance.playerMaxHitPoint;
				} else if (prompt.Equals ("Hitpoint")) {
						if (idx == CPlayerData.Instance.playerHitPoint)
								return;
						GetComponent<Text> ().text = CPlayerData.Instance.playerHitPoint.ToString ();
						idx = CPlayerData.Instance.playerHitPoint;
				} else if (prompt.Equals ("equipmentpotion")) {
						// No guard: every frame all children are hidden and the sibling "Text" is
						// cleared before the equipped potion, if any, is shown again.
						for (int i=0; i<transform.childCount; i++) {
								transform.GetChild (i).gameObject.SetActive (false);
						}
						transform.parent.FindChild ("Text").GetComponent<Text> ().text = string.Empty;
						// A negative equipmentpotion means nothing is equipped, so the icon and
						// count stay blank.
						if (CPlayerData.Instance.equipmentpotion >= 0) {
								transform.FindChild (CPlayerData.Instance.equipmentpotion + "").gameObject.SetActive (true);
								// The count comes from the potions array at the equipped index,
								// the same array the potion0 to potion4 keys read.
								transform.parent.FindChild ("Text").GetComponent<Text> ().text = CPlayerData.Instance.potions[CPlayerData.Instance.equipmentpotion]+"";
						}
						idx = CPlayerData.Instance.equipmentpotion;
				} else if (prompt.Equals ("equipmentpotioningame")) {
						// While the equipped potion is unchanged, only the count text is refreshed
						// each frame, and the "Shadow" overlay is turned on once the count reaches
						// zero.
						if (idx == CPlayerData.Instance.equipmentpotion) {
								transform.FindChild("Text").GetComponent<Text>().text = CPlayerData.Instance.equipmentpotioncount+"";
								if(CPlayerData.Instance.equipmentpotioncount <=0) {
										transform.FindChild("Shadow").gameObject.SetActive(true);
								}
								return;
						}
						// On a change of equipped potion, no potion (negative index) shows the
						// shadow; otherwise the child named by the index is activated.
						if (CPlayerData.Instance.equipmentpotion < 0 ) {
								transform.FindChild ("Shadow").gameObject.SetActive (true);
						} else {
								transform.FindChild (CPlayerData.Instance.equipmentpotion + "").gameObject.SetActive (true);
						}
						idx = CPlayerData.Instance.equipmentpotion;
				} else if (prompt.Equals ("weaponicon")) {
						if (idx == CPrefabManager.Instance.default_w_idx)
								return;
						GetComponent<Image> ().sprite = CPrefabManager.Instance.weaponicon [CPrefabManager.Instance.default_w_idx];
						idx = CPrefabManager.Instance.default_w_idx;
				} else if (prompt.Equals ("ticekt")) {
						// Once tickets run out, the sibling "Image" is swapped for the sibling
						// "Box" and this object deactivates itself, ending its updates.
						GetComponent<Text> ().text = CPlayerData.Instance.ticektcount.ToString ();
						if(CPlayerData.Instance.ticektcount<=0){
							transform.parent.FindChild("Image").gameObject.SetActive(false);
							transform.parent.FindChild("Box").gameObject.SetActive(true);
							gameObject.SetActive(false);
						}
				} else if (prompt.Equals ("gacha")) {
						if (idx == CPlayerData.Instance.gachaticket) 
								return;
								GetComponent<Text> ().text = CPlayerData.Instance.gachaticket.ToString ();
								idx = CPlayerData.Instance.gachaticket;
				} else if (prompt.Equals ("level")) {
						if (idx == CPlayerData.Instance.lv)
								return;
						GetComponent<Text> ().text = CPlayerData.Instance.lv.ToString ();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("upgrade")) {
						// Shows the upgrade cost to the next level of the current body entry,
						// recomputed only when the level changes.
						if (idx == CPlayerData.Instance.lv)
							return;

						string classname = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx] + "_";
						classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
						// The cost lookup runs up to three times per redraw with the same key.
						GetComponent<Text> ().text = CGameSystemManager.Instance.getUpgradeCost(classname) + "";
						idx = CPlayerData.Instance.lv;	

						// A cost of 0 opens the "ClassChangeFrame" three levels up and hides the
						// grandparent panel. A negative cost shows the grandparent's child "2" and
						// hides the parent.
						if(CGameSystemManager.Instance.getUpgradeCost(classname)==0) {
							transform.parent.parent.parent.FindChild("ClassChangeFrame").gameObject.SetActive(true);
							transform.parent.parent.gameObject.SetActive(false);
						}
						else if(CGameSystemManager.Instance.getUpgradeCost(classname)<0) {
							transform.parent.parent.FindChild("2").gameObject.SetActive(true);
							transform.parent.gameObject.SetActive(false);
						}
				} else if (prompt.Equals ("job")) {
						Update_Job ();
				} else if (prompt.Equals ("stagename")) {
						// Skipped until the game system singleton exists. The stage prefix is
						// cached in n, so the lookup runs once per scene prefix.
						if(CGameSystemManager.Instance ==null)	return;
						string[] name = Application.loadedLevelName.Split ('_');
						if(n.Equals (name [0]))			return;
						
						// The stage name depends on both the scene prefix and gamelevel, but only
						// the prefix is cached, so a gamelevel change within the same scene is not
						// redrawn.
						string stageName = CTransLateSystemManager.Instance.getTransLation(
							CGameSystemManager.Instance.getStageName(name [0],CPlayerData.Instance.gamelevel));

						GetComponent<Text> ().text  = stageName;
						n = name [0];
				} else if (prompt.Equals ("hp")) {
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");

						// Runs every frame with no guard and writes the table maximum for the
						// current level into the player data, so other keys reading
						// playerMaxHitPoint follow it.
						CPlayerData.Instance.playerMaxHitPoint = CGameSystemManager.Instance.getHitPoint(classname);
						// Only in the first scene in the build (loadedLevel 0) is current HP also
						// reset to the maximum each frame.
						if(Application.loadedLevel == 0)
							CPlayerData.Instance.playerHitPoint = CGameSystemManager.Instance.getHitPoint(classname);
						GetComponent<Text> ().text = CGameSystemManager.Instance.getHitPoint(classname).ToString();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("levelhp")) {
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
						// A value of zero or less for the next level leaves the previous text in
						// place, e.g. at the last level with no next-level entry.
						if(CGameSystemManager.Instance.getHitPoint(classname) <=0)		return;
						
						GetComponent<Text> ().text = CGameSystemManager.Instance.getHitPoint(classname).ToString();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("atk")) {
				
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");
						// Looks up the equipped weapon's user data by the prefab's object name and
						// adds its attack to the class attack for the current level.
						string weaponName = CPrefabManager.Instance.default_weapone.name;
						UserWeapon _userweapon = CPrefabManager.Instance.GetUserData(weaponName);
						int _classatk = CGameSystemManager.Instance.getAttack(classname);
						int _weaponatk = _userweapon.atk;
						GetComponent<Text>().text =(_classatk + _weaponatk) + "";
						
				} else if (prompt.Equals ("sheetatk")) {
						
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");
						// Shows the class table attack alone, without the weapon bonus added by
						// "atk".
						GetComponent<Text>().text =CGameSystemManager.Instance.getAttack(classname) + "";
						
		} else if (prompt.Equals ("levelatk")) {
				string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
				classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
				// Not cached, so the next-level lookup repeats every frame; a result of zero or
				// less keeps the old text.
				if(CGameSystemManager.Instance.getAttack(classname) <=0)		return;
				GetComponent<Text>().text =  CGameSystemManager.Instance.getAttack (classname) + "";
		} else if (prompt.Equals ("spd")) {
				// The speed and jump keys below follow the same pattern: the current level's value
				// is cached on level, and the next level's value is skipped when the table returns
				// zero or less.
				if (idx == CPlayerData.Instance.lv)
					return;
				string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
				classname += CPlayerData.Instance.lv.ToString ("D2");
				GetComponent<Text> ().text = CGameSystemManager.Instance.getSpeed(classname).ToString ();
				idx = CPlayerData.Instance.lv;
		} else if (prompt.Equals ("levelspd")) {
				if (idx == CPlayerData.Instance.lv)
					return;
				string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
				classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
				if(CGameSystemManager.Instance.getSpeed(classname) <=0)		return;
				GetComponent<Text> ().text = CGameSystemManager.Instance.getSpeed(classname).ToString ();
				idx = CPlayerData.Instance.lv;
		} else if (prompt.Equals ("jmp")) {
				if (idx == CPlayerData.Instance.lv)
					return;
				string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
				classname += CPlayerData.Instance.lv.ToString ("D2");
				GetComponent<Text> ().text = CGameSystemManager.Instance.getJump(classname).ToString ();
				idx = CPlayerData.Instance.lv;
		} else if (prompt.Equals ("leveljmp")) {
				if (idx == CPlayerData.Instance.lv)
					return;
				string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
				classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
				if(CGameSystemManager.Instance.getJump(classname) <=0)		return;
				GetComponent<Text> ().text = CGameSystemManager.Instance.getJump(classname).ToString ();
				idx = CPlayerData.Instance.lv;
		} else if (prompt.Equals ("body")) {
				if (idx == CPrefabManager.Instance.default_b_idx)
					return;
				// Shows exactly one child, the one named by the body index, after hiding all
				// others.
				for (int i=0; i<transform.childCount; i++) {
						transform.GetChild (i).gameObject.SetActive (false);
				}
				// The child name must be the decimal body index, e.g. "2".
				transform.FindChild (CPrefabManager.Instance.default_b_idx + "").gameObject.SetActive (true);
				idx = CPrefabManager.Instance.default_b_idx;
		}

	}
	/// <summary>
	/// Shows the translated grade name for the current body entry and level, using the same key
	/// format as the stat lookups, and is called from both Update and OnEnable.
	/// </summary>
	void Update_Job()
	{
		// Returns quietly while either the translation or the game system singleton is missing, so
		// the name appears once both exist.
		if(CTransLateSystemManager.Instance ==null || CGameSystemManager.Instance ==null)				return;
		
		string classname = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx] + "_";
		classname += CPlayerData.Instance.lv.ToString ("D2");
		// n caches the table key, not the shown text, so a language change alone does not redraw.
		if (n == classname)
			return;
		
		GetComponent<Text> ().text = CTransLateSystemManager.Instance.getTransLation(CGameSystemManager.Instance.GetLngCodeGradeName(classname));
		n = classname;
	}
	/// <summary>
	/// Runs each time the object becomes active and sets values that need no per-frame refresh.
	/// Because it writes the same idx and n as Update, a value drawn here is skipped by Update
	/// until it changes.
	/// </summary>
	void OnEnable()
	{
		if (prompt.Equals ("playericon")) {
			if (idx == CPrefabManager.Instance.default_b_idx)
				return;
			GetComponent<Image> ().sprite = CPrefabManager.Instance.playericon [CPrefabManager.Instance.default_b_idx];
			idx = CPrefabManager.Instance.default_b_idx;
		} else if (prompt.Equals ("playernexticon")) {
			if (idx == CPrefabManager.Instance.default_b_idx)
				return;
			if (CPrefabManager.Instance.playericon [CPrefabManager.Instance.default_b_idx + 1] == null)
				return;
			GetComponent<Image> ().sprite = CPrefabManager.Instance.playericon [CPrefabManager.Instance.default_b_idx + 1];
			idx = CPrefabManager.Instance.default_b_idx;
		} else if (prompt.Equals ("jobicon")) {
			string classname = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx] + "_";
			classname += CPlayerData.Instance.lv.ToString ("D2");
			if (n.Equals (classname))
				return;

			string markName = null;

			markName = CGameSystemManager.Instance.GetGradeMark (classname);
			if (markName.Equals (string.Empty))
				return;
			
			Sprite img = Resources.Load<Sprite> ("Grademark/" + markName);
			GetComponent<Image> ().sprite = img;
			n = classname;
		} else if (prompt.Equals ("jobicon_other")) {

			PhotonPlayer[] others = PhotonNetwork.otherPlayers;
			if(others.Length<=0)		return;
			string classname = "" +others[0].CustomProperties["class"];
				
			if (n.Equals (classname))
				return;
			
			Sprite img = Resources.Load<Sprite> ("Grademark/" + classname);

			GetComponent<Image> ().sprite = img;
			n = classname;
		} else if (prompt.Equals ("playername")) {
			if (CPlayerData.Instance.playername.Length > 0)
				gameObject.SetActive (false);
			
		} else if (prompt.Equals ("getmoney")) {
			// Shows the controller's total gold with a leading "+"; this branch reads
			// CNetWorkPlayerController.Instance without the null check used by "gametime".
			GetComponent<Text> ().text = "+" + CNetWorkPlayerController.Instance.totlagold;
		} else if (prompt.Equals ("lostmoney")) {
			// Shows the current room's "money" custom property after "- ".
			GetComponent<Text> ().text = "- " + PhotonNetwork.room.CustomProperties ["money"];
		} else if (prompt.Equals ("pvpme")) {
			GetComponent<Text> ().text = PhotonNetwork.playerName;
		}
		else if (prompt.Equals ("pvpother")) {
			// The other-player keys read only the first entry of otherPlayers and do nothing when
			// no other player is present.
			PhotonPlayer[] others = PhotonNetwork.otherPlayers;
			if(others.Length<=0)		return;
			GetComponent<Text> ().text = others[0].NickName;
		}
		else if (prompt.Equals ("jobiconnext")) {
						if (idx == CPrefabManager.Instance.default_b_idx)
								return;
			// Shows the job icon of the next body index, cached on the current index as with
			// "playernexticon".
			GetComponent<Image> ().sprite = CPrefabManager.Instance.jobicon [CPrefabManager.Instance.default_b_idx+1];
						idx = CPrefabManager.Instance.default_b_idx;
				} else if (prompt.Equals ("weaponicon")) {
						if (idx == CPrefabManager.Instance.default_w_idx)
								return;
						GetComponent<Image> ().sprite = CPrefabManager.Instance.weaponicon [CPrefabManager.Instance.default_w_idx];
						idx = CPrefabManager.Instance.default_w_idx;
				} else if(prompt.Equals ("wskillicon")) {

			if(idx == CPrefabManager.Instance.default_w_idx)		return;

			// The first skill bullet on the equipped weapon's "WeaponArea" supplies the icon; with
			// no skill bullets the Image is disabled.
			if(CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length >0) {
				GetComponent<Image>().sprite =  CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet[0].GetComponent<CPlayerSkillBullet>()._skillIcon;
				GetComponent<Image>().enabled = true;
			} else
				GetComponent<Image>().enabled = false;

		} else if(prompt.Equals ("wskillicon2")) {
			if(idx == CPrefabManager.Instance.default_w_idx)		return;
			// Uses the second skill bullet, so the Image is disabled when the weapon has fewer
			// than two.
			if(CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length>1) {
				GetComponent<Image>().sprite =  CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet[1].GetComponent<CPlayerSkillBullet>()._skillIcon;
				GetComponent<Image>().enabled = true;
			} else
				GetComponent<Image>().enabled = false;
		} else if(prompt.Equals ("questreward")) {
			// Reward text is looked up by the scene name prefix before the first underscore.
			string[] stageName = Application.loadedLevelName.Split ('_');
			GetComponent<Text>().text = CGameSystemManager.Instance.getReward(stageName[0]);
		} else if (prompt.Equals ("body")) {
						if (idx == CPrefabManager.Instance.default_b_idx)
								return;
						for (int i=0; i<transform.childCount; i++) {
								transform.GetChild (i).gameObject.SetActive (false);
						}
						transform.FindChild (CPrefabManager.Instance.default_b_idx + "").gameObject.SetActive (true);
						idx = CPrefabManager.Instance.default_b_idx;
				} else if (prompt.Equals ("bodynext")) {
						if (idx == CPrefabManager.Instance.default_b_idx)
								return;
						for (int i=0; i<transform.childCount; i++) {
								transform.GetChild (i).gameObject.SetActive (false);
						}
						// Same as "body" but activates the child named by the next body index,
						// e.g. "3" when the current index is 2.
						transform.FindChild ((CPrefabManager.Instance.default_b_idx+1) + "").gameObject.SetActive (true);
						idx = CPrefabManager.Instance.default_b_idx;
				} else if (prompt.Equals ("level")) {
				if (idx == CPlayerData.Instance.lv)
					return;
				GetComponent<Text> ().text = CPlayerData.Instance.lv.ToString ();
				idx = CPlayerData.Instance.lv;
		} else if (prompt.Equals ("job")) {
				Update_Job ();
		} else if (prompt.Equals ("nextjob")) {
				if(idx == CPlayerData.Instance.lv )			return;
				// Shows the raw JobList entry for the next body index, untranslated, unlike
				// "pName" and "pNamenext".
				GetComponent<Text>().text =CGameSystemManager.Instance.JobList[CPrefabManager.Instance.default_b_idx+1] ;
				idx = CPlayerData.Instance.lv;
		} else if (prompt.Equals ("MaxHitpoint")) {
						if (idx == CPlayerData.Instance.playerMaxHitPoint)
								return;
						int shownmax = CPlayerData.Instance.playerMaxHitPoint;
						if(PhotonNetwork.connected == true){
							shownmax = CPlayerData.Instance.playerMaxHitPoint * 10;
						}
						GetComponent<Text> ().text = shownmax.ToString ();
						idx = CPlayerData.Instance.playerMaxHitPoint;
				} else if (prompt.Equals ("Hitpoint")) {
						if (idx == CPlayerData.Instance.playerHitPoint)
								return;
						GetComponent<Text> ().text = CPlayerData.Instance.playerHitPoint.ToString ();
						idx = CPlayerData.Instance.playerHitPoint;
				} else if (prompt.Equals ("upgrade")) {
						if (idx == CPlayerData.Instance.lv)
								return;
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
						GetComponent<Text> ().text = CGameSystemManager.Instance.getUpgradeCost(classname) + "";
						idx = CPlayerData.Instance.lv;	
						// Same cost handling as the "upgrade" key in Update: zero opens the class
						// change frame, negative switches to panel "2".
						if(CGameSystemManager.Instance.getUpgradeCost(classname)==0) {
											transform.parent.parent.parent.FindChild("ClassChangeFrame").gameObject.SetActive(true);
											transform.parent.parent.gameObject.SetActive(false);
									}
									else if(CGameSystemManager.Instance.getUpgradeCost(classname)<0) {
										transform.parent.parent.FindChild("2").gameObject.SetActive(true);
										transform.parent.gameObject.SetActive(false);
						}
							} else if (prompt.Equals ("classupgrade")) {
									// The class-change keys look up the next body entry at level
									// "_01", i.e. the first level of the next class.
									string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx+1] + "_01";
									GetComponent<Text> ().text = CGameSystemManager.Instance.getUpgradeCost(classname) + "";
									idx = CPlayerData.Instance.lv;	
					} else if (prompt.Equals ("hp")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");
						GetComponent<Text> ().text = CGameSystemManager.Instance.getHitPoint(classname).ToString();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("levelhp")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
						if(CGameSystemManager.Instance.getHitPoint(classname) <=0)		return;
						
						GetComponent<Text> ().text = CGameSystemManager.Instance.getHitPoint(classname).ToString();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("classhp")) {
									// Not guarded by idx, so the next class's hit points are
									// looked up on every enable.
									string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx+1] + "_01";
									GetComponent<Text> ().text = CGameSystemManager.Instance.getHitPoint(classname).ToString();
									idx = CPlayerData.Instance.lv;
						
				} else if (prompt.Equals ("atk")) {
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");
						// Here the weapon bonus comes from the CCheckWeapontoMob component on
						// "WeaponArea", not from GetUserData as in the Update branch of the same
						// key.
						GetComponent<Text> ().text = (CGameSystemManager.Instance.getAttack(classname) + CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk).ToString();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("levelatk")) {
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
						if(CGameSystemManager.Instance.getAttack(classname) <=0)		return;
						// Not guarded by idx; a next-level attack of zero or less returns early
						// and leaves the previous text.
						GetComponent<Text> ().text = (CGameSystemManager.Instance.getAttack(classname) + CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk).ToString();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("classatk")) {
									string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx+1] + "_01";
									GetComponent<Text> ().text = CGameSystemManager.Instance.getAttack(classname).ToString();
									idx = CPlayerData.Instance.lv;
						
				} else if (prompt.Equals ("spd")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");
						GetComponent<Text> ().text = CGameSystemManager.Instance.getSpeed(classname).ToString ();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("levelspd")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
						if(CGameSystemManager.Instance.getSpeed(classname) <=0)		return;
						
						GetComponent<Text> ().text = CGameSystemManager.Instance.getSpeed(classname).ToString ();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("classspd")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						// Unlike the other class-change keys, speed and jump are guarded by the
						// cached level.
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx+1] + "_01";
						GetComponent<Text> ().text = CGameSystemManager.Instance.getSpeed(classname).ToString ();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("wincountme")) {
						GetComponent<Text> ().text = "W" + CPlayerData.Instance.wincount + "/L" + CPlayerData.Instance.losecount;
				} else if (prompt.Equals ("wincountother")) {
						PhotonPlayer[] others = PhotonNetwork.otherPlayers;
						if(others.Length<=0)		return;
						// The other player's stored win count is shown increased by one with their
						// losses unchanged; the (int) casts require the custom properties to hold
						// boxed ints.
						int wincount = (int)others [0].CustomProperties ["win"] + 1;
						int losecount = (int)others [0].CustomProperties ["lose"];
						GetComponent<Text> ().text = "W" + wincount + "/L" + losecount;
				} else if (prompt.Equals ("losecountother")) {
						PhotonPlayer[] others = PhotonNetwork.otherPlayers;
						if(others.Length<=0)		return;
						int wincount = (int)others [0].CustomProperties ["win"];
						// Mirror of "wincountother": the other player's losses are shown increased
						// by one with their wins unchanged.
						int losecount = (int)others [0].CustomProperties ["lose"] + 1;
						GetComponent<Text> ().text = "W" + wincount + "/L" + losecount;
				} else if (prompt.Equals ("jmp")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += CPlayerData.Instance.lv.ToString ("D2");
						GetComponent<Text> ().text = CGameSystemManager.Instance.getJump(classname).ToString ();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("leveljmp")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx] + "_";
						classname += (CPlayerData.Instance.lv + 1).ToString ("D2");
						if(CGameSystemManager.Instance.getJump(classname) <=0)		return;
						
						GetComponent<Text> ().text = CGameSystemManager.Instance.getJump(classname).ToString ();
						idx = CPlayerData.Instance.lv;
				} else if (prompt.Equals ("classjmp")) {
						if (idx == CPlayerData.Instance.lv)
							return;
						// Jump value for the next body entry at its first level, cached on the
						// current level.
						string classname = CPrefabManager.Instance.bodybaseidx [CPrefabManager.Instance.default_b_idx+1] + "_01";
						GetComponent<Text> ().text = CGameSystemManager.Instance.getJump(classname).ToString ();
						idx = CPlayerData.Instance.lv;
				}
	
	}
}
