using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Shop, charge, gacha, inventory, coupons and hero notes, with the UI frames they look up built here.</summary>
public class ShopTests
{
	internal static Transform UI { get { return GameObject.Find("UICamera").transform; } }
	internal static CPlayerData PD { get { return CPlayerData.Instance; } }
	internal static CPrefabManager PM { get { return CPrefabManager.Instance; } }

	/// <summary>A fresh game in English (the first launch leaves the language unset).</summary>
	internal static void Begin(string scene = null) {
		Play.Start(scene);
		CTransLateSystemManager.Instance.laniso = "en";
		Host.Frame();
		// Outside scene 0 the popup starts hidden, where neither of its lookups can find it: reach it once while shown.
		if (scene != null) {
			Popup.gameObject.SetActive(true);
			Assert.NotNull(CPublicPopup.Instance);
			Popup.gameObject.SetActive(false);
		}
	}

	internal static Text Txt(Transform root, string path, string text = "") {
		Text t = Scene.Node<Text>(root, path);
		t.text = text;
		return t;
	}

	internal static Transform Popup { get { return UI.FindChild("PopUpUI/Public_Popup"); } }
	internal static string PopupText { get { return Popup.FindChild("Label/Text").GetComponent<Text>().text; } }

	/// <summary>Shows the UI object at path and its parents, as the screen that holds it does when opened.</summary>
	internal static Transform Open(string path) {
		Transform t = Scene.Node(UI, path);
		for (Transform p = t; p != UI; p = p.parent) p.gameObject.SetActive(true);
		return t;
	}

	/// <summary>The public popup's OK, then frames until its "Out" clip has closed it.</summary>
	internal static void Ok() {
		CPublicPopup.Instance.accept();
		Host.Frames(60);
	}

	internal static int Owned(string code) { return PM.userweapons.Count(w => w.itemindex == code); }

	/// <summary>A shop row: CUIShopFrame with its name label, the buy button beside its DisplayPrice.</summary>
	static CBuyAnyThing ShopRow(string code) {
		Transform shop = Open("PopUpUI/Shop");
		Transform row = Scene.Node(shop, "Shop_" + code);
		row.gameObject.AddComponent<CUIShopFrame>().index = code;
		Txt(row, "Labels/Name", CTransLateSystemManager.Instance.getTransLation(code));
		Txt(row, "Buy/DisplayPrice", CGameSystemManager.Instance.getWeaponPrice(code).ToString());
		CBuyAnyThing buy = Scene.Node<CBuyAnyThing>(row, "Buy/Button", typeof(AudioSource));
		buy.rootframe = row;
		Scene.Node(buy.transform, "Sound", typeof(AudioSource));
		Host.Frame();
		return buy;
	}

	/// <summary>The charge popup with its three tabs and the gold and extra tabs' labels.</summary>
	internal static CUICharge Charge() {
		Transform c = UI.FindChild("PopUpUI/Charge");
		CUICharge charge = c.GetComponent<CUICharge>() ?? c.gameObject.AddComponent<CUICharge>();
		string[] prices = { "10", "30", "35", "60" };
		for (int i = 1; i <= 4; i++) {
			Txt(c, "Back/GoldON/Labels/Good" + i, "gold pack " + i);
			Txt(c, "Back/GoldON/Labels/Price" + i, prices[i - 1]);
			Txt(c, "Back/EXON/Labels/Good" + i, "extra " + i);
			Txt(c, "Back/EXON/Labels/Price" + i, (i * 100).ToString());
		}
		charge.diaTap = Scene.Node(c, "Back/DiaON").gameObject;
		charge.goldTap = Scene.Node(c, "Back/GoldON").gameObject;
		charge.exTap = Scene.Node(c, "Back/EXON").gameObject;
		return charge;
	}

	[Fact]
	public void BuyingAWeaponTakesTheGoldAndPutsItInTheSavedInventory() {
		Begin();
		PD.gold = 1000;
		CBuyAnyThing buy = ShopRow("sw_0002");
		buy.popgetActBuyWeapone();
		Assert.Contains("Iron Sword", PopupText);
		Ok();
		Assert.Equal(500, PD.gold);
		Assert.Equal(1, Owned("sw_0002"));
		Assert.Contains("\"sw_0002\"", Play.Saved);
		Assert.False(Popup.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	internal static CPlayerController Player { get { return GameObject.Find("Player").GetComponent<CPlayerController>(); } }

	[Fact]
	public void AnOwnedWeaponsNoticeOnlyClosesOnOk() {
		Begin();
		PD.gold = 1000;
		CBuyAnyThing buy = ShopRow("sw_0002");
		buy.popgetActBuyWeapone();
		Ok();
		buy.popgetActBuyWeapone();
		Assert.Equal("You already own this item.", PopupText);
		Ok();
		Assert.Equal(1, Owned("sw_0002"));
		Assert.Equal(500, PD.gold);
		Assert.False(Popup.gameObject.activeSelf);
	}

	[Fact]
	public void AfterTheExitPromptIsCancelledAPurchaseStaysInTheStage() {
		Begin("Chapter0 Stage 1_0");
		PD.gold = 1000;
		CPublicPopup.Instance.setExitIngame();
		CPublicPopup.Instance.cancel();
		Host.Frames(60);
		CBuyAnyThing buy = ShopRow("sw_0002");
		buy.popgetActBuyWeapone();
		Ok();
		Assert.Equal("Chapter0 Stage 1_0", Application.loadedLevelName);
		Assert.Equal(1, Owned("sw_0002"));
	}

	[Theory]
	[InlineData(50, "Not enough gold.")]
	[InlineData(5000, "Your bag is full.")]
	public void AWeaponThatCannotBeBoughtShowsItsNotice(int gold, string notice) {
		Begin();
		PD.gold = gold;
		if (gold > 1000) while (PM.userweapons.Count < 19) PM.userweapons.Add(new UserWeapon("x", "sw_0001", 1, 1, 0, 1, 0, 0));
		int owned = PM.userweapons.Count;
		ShopRow("sw_0002").popgetActBuyWeapone();
		Assert.Equal(notice, PopupText);
		Ok();
		Assert.Equal(gold, PD.gold);
		Assert.Equal(owned, PM.userweapons.Count);
	}

	[Theory]
	[InlineData(1000, 700, 1, false)]
	[InlineData(100, 100, 0, true)]
	public void BuyingAPotionTakesItsPriceOrOpensTheCharge(int gold, int goldAfter, int more, bool charge) {
		Begin();
		Charge();
		PD.gold = gold;
		int before = PD.potions[1];
		Transform row = Open("PopUpUI/Shop/Potion");
		Txt(row, "Price", "300");
		Scene.Node<CBuyAnyThing>(row, "Button").poprestore(1);
		Assert.Equal(goldAfter, PD.gold);
		Assert.Equal(before + more, PD.potions[1]);
		Assert.Equal(charge, UI.FindChild("PopUpUI/Charge/Back/EXON").gameObject.activeInHierarchy);
	}

	[Theory]
	[InlineData(0, 10, 20)]
	[InlineData(2, 10, 60)]
	[InlineData(3, 10, 100)]
	[InlineData(2, 80, 100)]
	public void APotionRestoresItsShareOfTheMaximumAndShowsTheHealEffect(int potion, int hp, int after) {
		Begin();
		CPlayerController pc = Player;
		pc.healeffect = new GameObject("Heal");
		PD.playerMaxHitPoint = 100;
		PD.playerHitPoint = hp;
		CBuyAnyThing use = Scene.Node<CBuyAnyThing>(UI, "HUD/Potion");
		use.restore(potion);
		pc.usePotion();
		Assert.Equal(after, PD.playerHitPoint);
		Assert.NotNull(pc.transform.FindChild("Heal(Clone)"));
	}

	[Theory]
	[InlineData("sw_0003", 0)]
	[InlineData("am_011", 1)]
	public void EquippingAnItemPutsItOnTheHeroAndSavesIt(string code, int type) {
		Begin();
		Transform inven = Open("PopUpUI/Inven");
		Scene.Node(inven, "01_SelectTap");
		CBuyAnyThing eq = Scene.Node<CBuyAnyThing>(inven, "Frame/List/Equip");
		eq.rootframe = eq.transform.parent;
		CUIWeaponData d = Scene.Node<CUIWeaponData>(inven, "Frame/List/Row");
		d.data = new UserWeapon(code, code, 10, 5, 0, 7, type == 0 ? PM.WeaponCodeToIndex(code) : 0, type);
		d.data.type = type;
		PM.userweapons.Add(d.data);
		eq.setEqipment(d);
		if (type == 0) {
			Assert.StartsWith(code, Player.weapon.parent.name);
			Assert.True(UI.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.activeSelf);
			Assert.Contains("\"strEquipWindex\":\"" + code + "\"", Play.Saved);
		} else {
			Assert.Equal(code, PM.BodyCode);
			Assert.Contains("\"strBodyCode\":\"" + code + "\"", Play.Saved);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AClassChangeRaisesTheClassAndResetsTheLevel() {
		Begin();
		PD.gold = 5000;
		PD.lv = 4;
		int cls0 = int.Parse(PM.body_idx.Split('_')[0]);
		Transform cls = Open("PopUpUI/Shop/Class");
		Scene.Node(cls, "StrengthFrame").gameObject.SetActive(false);
		Txt(cls, "ClassChangeFrame/Panel/Label/DisplayPrice", "3000");
		Scene.Node<CBuyAnyThing>(cls, "ClassChangeFrame/Panel/Button").popgetActBuyBody();
		Ok();
		Assert.Equal(2000, PD.gold);
		Assert.Equal((cls0 + 1) + "_0", PM.body_idx);
		Assert.Equal(1, PD.lv);
		Assert.True(cls.FindChild("StrengthFrame").gameObject.activeSelf);
		Assert.False(cls.FindChild("ClassChangeFrame").gameObject.activeSelf);
		Assert.Contains("\"iBodyIndex\":\"" + (cls0 + 1) + "_0\"", Play.Saved);
	}

	[Fact]
	public void ALevelUpRaisesTheLevelAndSubmitsIt() {
		Begin();
		PD.gold = 5000;
		Transform lv = Open("PopUpUI/Shop/Strength");
		Txt(lv, "DisplayPrice", "1000");
		CBuyAnyThing b = Scene.Node<CBuyAnyThing>(lv, "Button");
		b.effect = Scene.Node(lv, "Effect").gameObject;
		int level = PD.lv;
		b.popuplevelupBody();
		Ok();
		Assert.Equal(4000, PD.gold);
		Assert.Equal(level + 1, PD.lv);
		Assert.EndsWith("_" + level, PM.body_idx);
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, long>("YOUR_LEADERBOARD_ID", level + 1),
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.submittedScores);
	}

	[Fact]
	public void AReviveTicketCostsGoldAndDoublesTheNextPrice() {
		Begin();
		PD.gold = 1000;
		int tickets = PD.ticektcount;
		Transform t = Open("PopUpUI/Shop/Ticket");
		Txt(t, "Box/Price", "100");
		Scene.Node(t, "Image").gameObject.SetActive(false);
		Scene.Node(t, "Counting").gameObject.SetActive(false);
		CBuyAnyThing b = Scene.Node<CBuyAnyThing>(t, "Button");
		Scene.Node(b.transform, "Sound", typeof(AudioSource));
		b.popTicket();
		Ok();
		Assert.Equal(900, PD.gold);
		Assert.Equal(tickets + 1, PD.ticektcount);
		Assert.Equal("200", t.FindChild("Box/Price").GetComponent<Text>().text);
		Assert.True(t.FindChild("Counting").gameObject.activeSelf);
	}
}
