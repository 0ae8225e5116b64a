/*
 * Redeems a twelve-character coupon typed into _text. The code is cut into three four-character
 * groups and checked against a fixed list of first- and third-group pairs. Each match grants gold,
 * dia, ticektcount or a weapon, records the first group in CPlayerData.usedcoupon and saves
 * through writePlayerData. The input panel two levels up is closed and the Frame_moggle result
 * panel four levels up is opened before the check, so every outcome ends with a message there.
 * Redemption is tracked by the first group only, so two pairs sharing it count as one.
 */
using UnityEngine;

public class CUICouponGet : MonoBehaviour {

	/// <summary>
	/// Text component holding the typed coupon, read and then cleared by checkcoupon.
	/// </summary>
	public UnityEngine.UI.Text _text;

	/// <summary>
	/// Button callback. Empty input returns without touching the UI.
	/// </summary>
	public void checkcoupon()
	{
		string ma = string.Empty;

		if(_text.text.Length <= 0)
		{
			return;
		}

		// Only exactly 12 characters are grouped, so ABCDEFGHIJKL becomes ABCD-EFGH-IJKL. Any
		// other length leaves ma empty, which splits into a single element and ends at the
		// invalid-number message.
		if(_text.text.Length == 12)
		{
			ma = _text.text.Insert(4, "-").Insert(9, "-");
		}

		string[] temp = ma.Split ('-');

		// The input is cleared and the panels swapped before validation, so the typed code is gone
		// whatever the result.
		_text.text = string.Empty;
		
		transform.parent.parent.gameObject.SetActive (false);
		
		transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle").gameObject.SetActive (true);
		
		if(temp.Length==3)
		{
			// A first group already in usedcoupon shows the already-used message and grants
			// nothing.
			if(CPlayerData.Instance.usedcoupon.Contains(temp[0])==true)
			{
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "이미 사용한 쿠폰입니다.";
				
				return;
			}
			
			// Only groups one and three are compared, so any middle group is accepted.
			if(temp[0].Equals("AP9Y")==true && temp[2].Equals("D4A2")==true)
			{
				string name = string.Empty;
				int price = 0;
				int mst = 0;
				int atk = 0;
				int idx = 0;
				
				// Looks up weapon prefab sw_19011 by name to copy its translated name, price,
				// maxStrength, WeaponArea atk and list index. If no prefab matches, the weapon is
				// still added with an empty name and zero stats. A non-numeric price makes
				// int.Parse throw before anything is granted.
				for(int i=0; i<CPrefabManager.Instance.weapone.Count; i++)
				{
					if(CPrefabManager.Instance.weapone[i].name.Equals("sw_19011")==true)
					{
						name = CTransLateSystemManager.Instance.getTransLation( "sw_19011");

						price = int.Parse(CPrefabManager.Instance.weapone[i].GetComponent<CPrebfSettingData>().price);
						mst = CPrefabManager.Instance.weapone[i].GetComponent<CPrebfSettingData>().maxStrength;
						atk = CPrefabManager.Instance.weapone[i].transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk;
						idx = i;
						
						break;
					}
				}
				
				CPrefabManager.Instance.userweapons.Add(new UserWeapon(name, "sw_19011", price, mst, 0, atk, idx, 0));
				
				// The first group is recorded and the data saved only after the reward is applied,
				// so the save includes the grant.
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				// Reward1 shows the weapon name, and Text shows the reward-obtained message.
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = name;
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("X174")==true && temp[2].Equals("2J0G")==true)
			{
				// Adds 2000 gold; Reward1 shows the same amount.
				CPlayerData.Instance.gold += 2000;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 2000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("VYKO")==true && temp[2].Equals("2OM7")==true)
			{
				// Adds 3000 gold. The next two branches grant the same amount for their own pairs.
				CPlayerData.Instance.gold += 3000;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 3000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("WQ7R")==true && temp[2].Equals("6WNE")==true)
			{
				// Same 3000-gold grant as the branch above, for a different pair.
				CPlayerData.Instance.gold += 3000;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 3000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("HG3L")==true && temp[2].Equals("7L6C")==true)
			{
				// Same 3000-gold grant again, for a different pair.
				CPlayerData.Instance.gold += 3000;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 3000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("DJ39")==true && temp[2].Equals("GX0W")==true)
			{
				// Adds 5000 gold; Reward1 shows the amount.
				CPlayerData.Instance.gold += 5000;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 5000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("6ENQ")==true && temp[2].Equals("IWHE")==true)
			{
				// Three rewards fill Reward1 to Reward3: 5000 gold, 5 ticektcount shown as revive
				// tickets, and 10 dia.
				CPlayerData.Instance.gold += 5000;
				CPlayerData.Instance.ticektcount += 5;
				CPlayerData.Instance.dia += 10;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 5000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward2").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward2").GetComponent<UnityEngine.UI.Text> ().text = "부활권 5개";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward3").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward3").GetComponent<UnityEngine.UI.Text> ().text = "다이아 10개";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("JXCX")==true && temp[2].Equals("XML4")==true)
			{
				// Adds 5000 gold and 5 ticektcount, using Reward1 and Reward2.
				CPlayerData.Instance.gold += 5000;
				CPlayerData.Instance.ticektcount += 5;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 5000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward2").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward2").GetComponent<UnityEngine.UI.Text> ().text = "부활권 5개";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("760X")==true && temp[2].Equals("9M4A")==true)
			{
				// Adds 3000 gold and 5 ticektcount, using Reward1 and Reward2.
				CPlayerData.Instance.gold += 3000;
				CPlayerData.Instance.ticektcount += 5;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "골드 3000";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward2").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward2").GetComponent<UnityEngine.UI.Text> ().text = "부활권 5개";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("V7JL")==true && temp[2].Equals("61R7")==true)
			{
				// Adds 10 dia, shown in Reward1.
				CPlayerData.Instance.dia += 10;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "다이아 10개";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("R2D2")==true && temp[2].Equals("N3PO")==true)
			{
				// Adds 9000000 gold, 5000 dia and 10 ticektcount, with a single Reward1 label.
				CPlayerData.Instance.gold += 9000000;
				CPlayerData.Instance.dia += 5000;
				CPlayerData.Instance.ticektcount += 10;
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = "치트!";
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else if(temp[0].Equals("1Q73")==true && temp[2].Equals("TED1")==true)
			{
				// Same lookup and fallback as the first weapon branch, for prefab sw_09011.
				string name = string.Empty;
				int price = 0;
				int mst = 0;
				int atk = 0;
				int idx = 0;
				
				for(int i=0; i<CPrefabManager.Instance.weapone.Count; i++)
				{
					if(CPrefabManager.Instance.weapone[i].name.Equals("sw_09011")==true)
					{
						name = CTransLateSystemManager.Instance.getTransLation( "sw_09011");

						price = int.Parse(CPrefabManager.Instance.weapone[i].GetComponent<CPrebfSettingData>().price);
						mst = CPrefabManager.Instance.weapone[i].GetComponent<CPrebfSettingData>().maxStrength;
						atk = CPrefabManager.Instance.weapone[i].transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk;
						idx = i;
						
						break;
					}
				}
				
				CPrefabManager.Instance.userweapons.Add(new UserWeapon(name, "sw_09011", price, mst, 0, atk, idx, 0));
				
				CPlayerData.Instance.usedcoupon.Add(temp[0]);
				
				CGameSystemManager.Instance.writePlayerData();
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Reward1").GetComponent<UnityEngine.UI.Text> ().text = name;
				
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "보상을 획득 하였습니다.";
			}
			else
			{
				// Three groups that match no pair get the invalid-number message.
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
				transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "잘못된 쿠폰 번호 입니다.";
			}
		}
		else
		{
			// Reached for any input that did not split into exactly three groups.
			transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").gameObject.SetActive (true);
			transform.parent.parent.parent.parent.FindChild ("Frame/Frame_moggle/Label/Text").GetComponent<UnityEngine.UI.Text> ().text = "잘못된 쿠폰 번호 입니다.";
		}
	}
}
