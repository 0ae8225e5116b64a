/*
 * Drives the shop, charge, gacha, inventory, coupon and hero-note code through a scripted host.
 * Each test starts a fresh game with Begin and builds only the UI nodes the code under test looks
 * up, through Scene.Node. It then calls a button handler directly and confirms with Ok or
 * Host.Frames. Finally it checks player gold, dia and items, the saved text in Play.Saved, and
 * Host.Errors. All helpers share the UICamera hierarchy and the CPlayerData and CPrefabManager
 * singletons, so a builder must run after Begin and before the handler it prepares.
 * Play.Start(keepData: true) restarts with the saved data to show that a change was persisted.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Shop, charge, gacha, inventory, coupons and hero notes, with the UI frames they look up built here.</summary>
public class ShopTests
{
	/// <summary>
	/// Looked up on every access, so a transform taken before a Play.Start restart is never reused
	/// after it.
	/// </summary>
	internal static Transform UI { get { return GameObject.Find("UICamera").transform; } }
	internal static CPlayerData PD { get { return CPlayerData.Instance; } }
	internal static CPrefabManager PM { get { return CPrefabManager.Instance; } }

	/// <summary>A fresh game in English (the first launch leaves the language unset).</summary>
	internal static void Begin(string scene = null) {
		Play.Start(scene);
		// Set after Play.Start and before the first frame, so labels are translated into English
		// from that frame on. Tests that restart with Play.Start set it again themselves.
		CTransLateSystemManager.Instance.laniso = "en";
		Host.Frame();
	}

	/// <summary>
	/// Always overwrites the text, with an empty string by default, so a label rebuilt by a second
	/// call never keeps old text. Returns the Text so callers can store it or take its transform.
	/// </summary>
	internal static Text Txt(Transform root, string path, string text = "") {
		Text t = Scene.Node<Text>(root, path);
		t.text = text;
		return t;
	}

	internal static Transform Popup { get { return UI.FindChild("PopUpUI/Public_Popup"); } }
	/// <summary>
	/// Read after a handler runs and before Ok, while the popup still shows its message.
	/// </summary>
	internal static string PopupText { get { return Popup.FindChild("Label/Text").GetComponent<Text>().text; } }

	/// <summary>Shows the UI object at path and its parents, as the screen that holds it does when opened.</summary>
	internal static Transform Open(string path) {
		Transform t = Scene.Node(UI, path);
		// Activates every node from t up to, but not including, UI. The path must lie under UI, or
		// the walk runs past the root.
		for (Transform p = t; p != UI; p = p.parent) p.gameObject.SetActive(true);
		return t;
	}

	/// <summary>The public popup's OK, then frames until its "Out" clip has closed it.</summary>
	internal static void Ok() {
		CPublicPopup.Instance.accept();
		Host.Frames(60);
	}

	/// <summary>
	/// Counts every entry with that code, so a test can show that a purchase never added a second
	/// copy.
	/// </summary>
	internal static int Owned(string code) { return PM.userweapons.Count(w => w.itemindex == code); }

	/// <summary>A shop row: CUIShopFrame with its name label, the buy button beside its DisplayPrice.</summary>
	static CBuyAnyThing ShopRow(string code) {
		// The shop panel is opened first so the row and its button are active in the hierarchy
		// when the handler runs.
		Transform shop = Open("PopUpUI/Shop");
		Transform row = Scene.Node(shop, "Shop_" + code);
		// The frame's index and the translated name label are what the purchase handler reads to
		// name and price the item.
		row.gameObject.AddComponent<CUIShopFrame>().index = code;
		Txt(row, "Labels/Name", CTransLateSystemManager.Instance.getTransLation(code));
		Txt(row, "Buy/DisplayPrice", CGameSystemManager.Instance.getWeaponPrice(code).ToString());
		// The button and its Sound child both get an AudioSource, because the handler plays a
		// sound on press.
		CBuyAnyThing buy = Scene.Node<CBuyAnyThing>(row, "Buy/Button", typeof(AudioSource));
		buy.rootframe = row;
		Scene.Node(buy.transform, "Sound", typeof(AudioSource));
		Host.Frame();
		return buy;
	}

	/// <summary>The charge popup with its three tabs and the gold and extra tabs' labels.</summary>
	internal static CUICharge Charge() {
		Transform c = UI.FindChild("PopUpUI/Charge");
		// Reuses an existing CUICharge so that calling Charge twice in one game never adds a
		// second component.
		CUICharge charge = c.GetComponent<CUICharge>() ?? c.gameObject.AddComponent<CUICharge>();
		// Gold-tab prices for packs 1 to 4, read by index i - 1; the extra tab gets 100, 200, 300
		// and 400.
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
		// Only the gold tab is left active. A test can then tell which tab a failed purchase
		// switched to, dia or extra.
		charge.exTap.SetActive(false);
		charge.diaTap.SetActive(false);
		return charge;
	}

	[Fact]
	public void BuyingAWeaponTakesTheGoldAndPutsItInTheSavedInventory() {
		Begin();
		// With 1000 gold, the expected 500 left after buying means sw_0002 costs 500.
		PD.gold = 1000;
		CBuyAnyThing buy = ShopRow("sw_0002");
		buy.popgetActBuyWeapone();
		Assert.Contains("Iron Sword", PopupText);
		Ok();
		Assert.Equal(500, PD.gold);
		Assert.Equal(1, Owned("sw_0002"));
		// The quoted code must appear in the saved text, so the inventory was saved and not just
		// changed in memory.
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
		// A second purchase of an owned weapon only shows the notice; the Ok after it must change
		// neither gold nor the count.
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
		// Opens and cancels the exit prompt before buying. The purchase's confirm must not act on
		// the exit prompt and leave the stage.
		CPublicPopup.Instance.setExitIngame();
		CPublicPopup.Instance.cancel();
		Host.Frames(60);
		CBuyAnyThing buy = ShopRow("sw_0002");
		buy.popgetActBuyWeapone();
		Ok();
		Assert.Equal("Chapter0 Stage 1_0", Application.loadedLevelName);
		Assert.Equal(1, Owned("sw_0002"));
	}

	[Fact]
	public void AfterTheFullBagNoticeInAStageTheNextPurchaseGoesThrough() {
		// Filler items raise the list to 19, which the shop treats as full. The first attempt only
		// shows the notice; removing one item frees a slot, so the second attempt charges 500.
		Begin("Chapter0 Stage 1_0");
		PD.gold = 1000;
		while (PM.userweapons.Count < 19) PM.userweapons.Add(new UserWeapon("x", "sw_0001", 1, 1, 0, 1, 0, 0));
		CBuyAnyThing buy = ShopRow("sw_0002");
		buy.popgetActBuyWeapone();
		Ok();
		PM.userweapons.RemoveAt(0);
		buy.popgetActBuyWeapone();
		Ok();
		Assert.Equal(500, PD.gold);
		Assert.Equal(1, Owned("sw_0002"));
	}

	[Fact]
	public void AfterTheCloudSavePromptIsCancelledAPurchaseIsCharged() {
		Begin();
		CUIController ui = UI.GetComponent<CUIController>();
		// Two saveCloud calls, then a cancel; the later purchase's confirm must still charge and
		// add the weapon.
		ui.saveCloud();
		ui.saveCloud();
		CPublicPopup.Instance.cancel();
		Host.Frames(60);
		PD.gold = 1000;
		ShopRow("sw_0002").popgetActBuyWeapone();
		Ok();
		Assert.Equal(500, PD.gold);
		Assert.Equal(1, Owned("sw_0002"));
	}

	[Theory]
	[InlineData(50, "Not enough gold.")]
	[InlineData(5000, "Your bag is full.")]
	public void AWeaponThatCannotBeBoughtShowsItsNotice(int gold, string notice) {
		Begin();
		PD.gold = gold;
		// Only the 5000-gold case fills the bag. So the 50-gold case fails on price and the
		// 5000-gold case fails on space, each leaving gold and item count as they were.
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
		// Index 1 matches the poprestore(1) call below.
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
		// restore chooses the potion on the HUD button; usePotion on the player then applies it
		// and spawns the heal effect as a child.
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
		// Weapons (type 0) carry their table index from WeaponCodeToIndex; armour (type 1) carries
		// 0.
		d.data = new UserWeapon(code, code, 10, 5, 0, 7, type == 0 ? PM.WeaponCodeToIndex(code) : 0, type);
		PM.userweapons.Add(d.data);
		eq.setEqipment(d);
		// A weapon is checked on the player's hand, the Skill2 button and strEquipWindex in the
		// save. Armour is checked on BodyCode and strBodyCode.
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
		// The class is the number before the underscore in body_idx. For example, "1_4" gives
		// class 1, and the change must then give "2_0".
		int cls0 = int.Parse(PM.body_idx.Split('_')[0]);
		Transform cls = Open("PopUpUI/Shop/Class");
		// StrengthFrame starts hidden. A class change must show it and hide ClassChangeFrame.
		Scene.Node(cls, "StrengthFrame").gameObject.SetActive(false);
		Txt(cls, "ClassChangeFrame/Panel/Label/DisplayPrice", "3000");
		Scene.Node<CBuyAnyThing>(cls, "ClassChangeFrame/Panel/Button").popgetActBuyBody();
		Ok();
		// 5000 gold less the 3000 on the price label.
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
		LeafGrademark mark = Scene.Node<LeafGrademark>(lv, "Mark", typeof(Image));
		mark.imageGradeMark = mark.GetComponent<Image>();
		int level = PD.lv;
		b.popuplevelupBody();
		Ok();
		Assert.Equal(4000, PD.gold);
		Assert.Equal(level + 1, PD.lv);
		// After the level-up, body_idx ends with the old level while lv is one higher.
		Assert.EndsWith("_" + level, PM.body_idx);
		// The grade mark's sprite name is the base body index plus the new level in two digits.
		// For example, level 4 gives a name ending in "_05".
		Assert.Equal(PM.bodybaseidx[PM.default_b_idx] + "_" + (level + 1).ToString("D2"), mark.imageGradeMark.sprite.name);
		// The new level must be submitted as a score under this leaderboard id.
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, long>("YOUR_LEADERBOARD_ID", level + 1),
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.submittedScores);
	}

	[Fact]
	public void AReviveTicketCostsGoldAndDoublesTheNextPrice() {
		Begin();
		PD.gold = 1000;
		int tickets = PD.ticektcount;
		Transform t = Open("PopUpUI/Shop/Ticket");
		// With a price of 100 and 1000 gold, one ticket leaves 900. The price label then doubles
		// to 200 and the Counting node is shown.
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

	// ---------------------------------------------------------------- charge

	[Theory]
	[InlineData(1, 10, 10000)]
	[InlineData(2, 30, 40000)]
	public void AGoldPackIsPaidInDiaFromTheGoldTab(int pack, int price, int gold) {
		Begin();
		CUICharge c = Charge();
		PD.dia = 100;
		int before = PD.gold;
		Open("PopUpUI/Charge");
		// Pack 1 costs 10 dia for 10000 gold; pack 2 costs 30 dia for 40000 gold.
		if (pack == 1) c.popupgold1(); else c.popupgold2();
		Assert.Contains("gold pack " + pack, PopupText);
		Ok();
		Assert.Equal(100 - price, PD.dia);
		Assert.Equal(before + gold, PD.gold);
		// The new gold total must appear under iGold in the save.
		Assert.Contains("\"iGold\":" + (before + gold), Play.Saved);
	}

	[Theory]
	[InlineData(1, 1000, 900, 1, null)]
	[InlineData(3, 1000, 800, 3, null)]
	[InlineData(1, 50, 50, 0, "Not enough gold.")]
	[InlineData(3, 150, 150, 0, "Not enough gold.")]
	public void GachaTicketsAreBoughtWithGold(int count, int gold, int goldAfter, int more, string notice) {
		Begin();
		CUICharge c = Charge();
		PD.gold = gold;
		PD.dia = 1000;
		int tickets = PD.gachaticket;
		Open("PopUpUI/Charge");
		if (count == 1) c.popupgacha1(); else c.popupgacha3();
		if (notice != null) Assert.Equal(notice, PopupText);
		Ok();
		Assert.Equal(goldAfter, PD.gold);
		// Dia stays at 1000 in every case, so gacha tickets are paid in gold only.
		Assert.Equal(1000, PD.dia);
		Assert.Equal(tickets + more, PD.gachaticket);
	}

	[Theory]
	[InlineData(1, 300, 1)]
	[InlineData(3, 400, 12)]
	public void ReviveTicketsAreBoughtWithDia(int count, int price, int more) {
		Begin();
		CUICharge c = Charge();
		PD.dia = 500;
		int tickets = PD.ticektcount;
		Open("PopUpUI/Charge");
		if (count == 1) c.popupticket(); else c.popupticket3();
		Ok();
		Assert.Equal(500 - price, PD.dia);
		Assert.Equal(tickets + more, PD.ticektcount);
	}

	[Fact]
	public void BuyingDiaGoesToBillingAndOnlyAPaidAnswerGrantsIt() {
		Begin();
		CUICharge c = Charge();
		int dia = PD.dia;
		Open("PopUpUI/Charge");
		// The first call only records a billing request and grants nothing.
		c.IapDia("slayerdia0499");
		Host.Frame();
		Assert.Equal(dia, PD.dia);
		Assert.Equal(new[] { "slayerdia0499" }, GarageInappManager.requests);
		// PayNext queues a paid answer for that product, so the second IapDia grants 20 dia and
		// saves the new total.
		GarageInappManager.PayNext("slayerdia0499");
		c.IapDia("slayerdia0499");
		Host.Frame();
		Assert.Equal(dia + 20, PD.dia);
		Assert.Contains("\"iDia\":" + (dia + 20), Play.Saved);
	}

	// ---------------------------------------------------------------- gacha

	internal static Animation Clips(Transform t, params string[] names) {
		// Reuses an existing Animation and adds one one-second clip per name. The gacha code plays
		// these clips by name.
		Animation a = t.GetComponent<Animation>() ?? t.gameObject.AddComponent<Animation>();
		foreach (string n in names) a.AddClip(new AnimationClip(n, 1f), n);
		return a;
	}

	/// <summary>The item detail panel CUIPopupdatasetting fills: labels, icon, skill rows, strength pips and the over-max marks.</summary>
	internal static CUIPopupdatasetting ItemPanel(Transform root, string path) {
		Transform item = Scene.Node(root, path);
		// Reuses an existing CUIPopupdatasetting, because Gacha builds two panels on the same
		// popup and ItemPanel may meet one twice.
		CUIPopupdatasetting s = item.GetComponent<CUIPopupdatasetting>() ?? item.gameObject.AddComponent<CUIPopupdatasetting>();
		s.label = Scene.Node(item, "Labels");
		foreach (string l in new[] { "Name", "Grade", "DisplayAtk", "AddAtk", "SkillName", "SkillText", "SkillName2", "SkillText2" }) Txt(s.label, l);
		s._icon = Scene.Node(item, "Item_Icon", typeof(Image));
		// The icon gets a CGetDataFromTable with the "weaponicon" prompt, which the panel uses to
		// fill its image.
		s._icon.gameObject.AddComponent<CGetDataFromTable>().prompt = "weaponicon";
		Scene.Node(item, "Skill_Icon", typeof(Image));
		Scene.Node(item, "Skill_Icon2", typeof(Image));
		Scene.Node(item, "01_EquioButton");
		s._strength = Pips(item, "Strength");
		s.leafShowUpgrade = Pips(item, "Upgrade").gameObject.AddComponent<LeafShowUpgrade>();
		s._add = Scene.Node(item, "add");
		for (int i = 1; i <= 3; i++) Scene.Node(s._add, "Level/" + i);
		return s;
	}

	internal static Transform Pips(Transform root, string path) {
		Transform t = Scene.Node(root, path);
		// Ten Image children named "1" to "10", as the strength and upgrade rows index them.
		for (int i = 1; i <= 10; i++) Scene.Node(t, i.ToString(), typeof(Image));
		return t;
	}

	/// <summary>A gacha popup (box clips, left and right item panels, buttons and the two notices), hidden until a draw opens it.</summary>
	static T Gacha<T>(string name) where T : MonoBehaviour {
		Transform g = Scene.Node(UI, name);
		// Hidden at once, so tests can check whether a draw opened it.
		g.gameObject.SetActive(false);
		Clips(g, "strength");
		Clips(Scene.Node(g, "box/BoxRoot/Box2 (1)"), "01", "02");
		Clips(Scene.Node(g, "gachapopup"), "Start");
		ItemPanel(g, "gachapopup/Item");
		ItemPanel(g, "gachapopup_r/Item");
		// These three buttons start hidden. A draw shows the ones that fit the result, such as
		// 01_OKButton for a new item or Strength_Button for an owned one.
		foreach (string b in new[] { "01_OKButton", "Strength_Button", "OKButton" }) Scene.Node(g, "gachapopup_r/Item/" + b).gameObject.SetActive(false);
		Txt(g, "Toggle/Text");
		Txt(g, "Toggle2/Text");
		Scene.Node(g, "Toggle").gameObject.SetActive(false);
		Scene.Node(g, "Toggle2").gameObject.SetActive(false);
		// The draw asks a GameSystem object for its result, so one is created before the component
		// is added.
		new GameObject("GameSystem", typeof(GameSystem));
		T t = g.gameObject.AddComponent<T>();
		// Opens only PopUpUI; the gacha node sits directly under UI and stays hidden.
		Open("PopUpUI");
		return t;
	}

	static void Own(params string[] codes) {
		foreach (string c in codes) {
			// Codes starting with "am" are treated as armour (type 1, table index 0). All others
			// are weapons with their table index.
			bool armour = c.StartsWith("am");
			UserWeapon w = new UserWeapon(c, c, 100, 5, 0, 10, armour ? 0 : PM.WeaponCodeToIndex(c), armour ? 1 : 0);
			PM.userweapons.Add(w);
		}
	}

	[Fact]
	public void ADiaWeaponDrawIsPaidShownAndEquipped() {
		Begin();
		CUIWeaponGacha g = Gacha<CUIWeaponGacha>("gacha");
		PD.dia = 30;
		g.GachaForWeapon();
		// 110 frames let the box and popup clips finish before the result is read.
		Host.Frames(110);
		string code = g.newWeapone.itemindex;
		// 30 dia less 18 leaves 12.
		Assert.Equal(12, PD.dia);
		Assert.Contains(code, new[] { "sw_0002", "sw_0003", "ax_0001", "sw_09011", "sw_19011" });
		Assert.True(g.transform.FindChild("Toggle").gameObject.activeSelf);
		Assert.True(g.transform.FindChild("gachapopup_r/Item/01_OKButton").gameObject.activeSelf);
		Assert.Equal(CTransLateSystemManager.Instance.getTransLation(code), g.transform.FindChild("gachapopup/Item/Labels/Name").GetComponent<Text>().text);
		// getWeaponeA takes the drawn weapon: it is added once, equipped on the player and saved
		// under strEquipWindex.
		g.getWeaponeA();
		Assert.Equal(1, Owned(code));
		Assert.Equal(code, PM.default_weapone.name);
		Assert.StartsWith(code, Player.weapon.parent.name);
		Assert.Contains("\"strEquipWindex\":\"" + code + "\"", Play.Saved);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AGoldArmourDrawCanBeSoldForATenth() {
		Begin();
		CUIWeaponGachaGold g = Gacha<CUIWeaponGachaGold>("gachagold");
		// The armour draw costs aprice: 1000 less 300 leaves 700.
		g.aprice = 300;
		PD.gold = 1000;
		g.GachaForAmmor();
		Host.Frames(110);
		UserWeapon w = g.newWeapone;
		int owned = Owned(w.itemindex);
		Assert.Equal(1, w.type);
		Assert.Contains(w.itemindex, new[] { "am_001", "am_011", "am_021" });
		// For armour, the atk field holds the table's defence value.
		Assert.Equal(CGameSystemManager.Instance.GetAmorInfo(w.itemindex).def, w.atk);
		g.sellWeapone();
		// Selling pays a tenth of the item's price, so 700 + price / 10. The owned count taken
		// after the draw stays the same.
		Assert.Equal(700 + w.price / 10, PD.gold);
		Assert.False(g.transform.FindChild("Toggle").gameObject.activeSelf);
		Assert.Equal(owned, Owned(w.itemindex));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ADrawOfAnOwnedWeaponUpgradesTheOwnedCopy() {
		Begin();
		// All three weapons are already owned, so any draw gives an owned copy. That shows
		// Strength_Button and Toggle2 instead of adding an item.
		Own("sw_0002", "sw_0003", "ax_0001");
		CUIWeaponGachaGold g = Gacha<CUIWeaponGachaGold>("gachagold");
		g.wprice = 100;
		PD.gold = 1000;
		CCheckWeapontoMob held = PM.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>();
		int heldAtk = held.atk;
		UnityEngine.Random.InitState(2); // a draw other than the sword in hand
		g.GachaForWeapon();
		Host.Frames(110);
		UserWeapon owned = PM.GetUserData(g.newWeapone.itemindex);
		Assert.NotEqual(PM.default_weapone.name, owned.itemindex);
		int atk = owned.atk;
		Assert.Equal(900, PD.gold);
		Assert.True(g.transform.FindChild("gachapopup_r/Item/Strength_Button").gameObject.activeSelf);
		Assert.True(g.transform.FindChild("Toggle2").gameObject.activeSelf);
		// Upgrading raises the owned copy's strength to 1 and its atk. The held weapon's hit area
		// keeps its attack, there is still one copy, and the restart below keeps the strength.
		g.strengthWeapone();
		Assert.Equal(1, owned.strength);
		Assert.True(owned.atk > atk);
		Assert.Equal(heldAtk, held.atk);
		Assert.Equal(1, Owned(owned.itemindex));
		string code = owned.itemindex;
		Play.Start(keepData: true);
		Assert.Equal(1, PM.GetUserData(code).strength);
	}

	[Theory]
	[InlineData(10, false)]
	[InlineData(100, true)]
	public void ADrawThatCannotGoAheadTakesNothing(int dia, bool fullBag) {
		Begin();
		Charge();
		CUIWeaponGacha g = Gacha<CUIWeaponGacha>("gacha");
		PD.dia = dia;
		// Own adds filler copies until IsBagFull reports true.
		if (fullBag) while (!PM.IsBagFull) Own("sw_0001");
		g.GachaForAmmor();
		Assert.Equal(dia, PD.dia);
		Assert.False(g.gameObject.activeSelf);
		if (fullBag) Assert.Equal("Your bag is full.", PopupText);
		else Assert.True(UI.FindChild("PopUpUI/Charge/Back/DiaON").gameObject.activeInHierarchy);
	}

	[Fact]
	public void ADiaDrawOfAWeaponOwnedButNotHeldKeepsTheAttackOfTheWeaponHeld() {
		Begin();
		// Owning all five weapons the dia draw can give makes every result an owned copy that is
		// not the weapon held.
		Own("sw_0002", "sw_0003", "ax_0001", "sw_09011", "sw_19011");
		CUIWeaponGacha g = Gacha<CUIWeaponGacha>("gacha");
		PD.dia = 30;
		CCheckWeapontoMob held = PM.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>();
		int atk = held.atk;
		g.GachaForWeapon();
		Host.Frames(110);
		g.strengthWeapone();
		Assert.Equal(1, PM.GetUserData(g.newWeapone.itemindex).strength);
		Assert.Equal(atk, held.atk);
	}

	[Fact]
	public void ThePetDrawGivesAPetNotYetOwnedUntilAllAreOwned() {
		Begin();
		GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
		System.Collections.Generic.List<int> got = new System.Collections.Generic.List<int>();
		// Three draws give the three pets in some order. A fourth draw returns 0 and adds nothing
		// once all are owned, and the restart keeps all three.
		for (int i = 0; i < 3; i++) got.Add(gs.CreatePetByGacha());
		Assert.Equal(new[] { 1001, 1002, 1003 }, got.OrderBy(x => x));
		Assert.Equal(0, gs.CreatePetByGacha());
		Assert.Equal(3, PM.userPets.Count);
		Play.Start(keepData: true);
		Assert.Equal(3, PM.userPets.Count);
	}

	[Fact]
	public void ThePetDrawGivesNothingWhenOnlyPetsWithNoChanceAreLeft() {
		Begin();
		// With row 2's chance at 0, only two pets can come out, so the third draw returns 0.
		CGameSystemManager.Instance.petTableFile.Table.Rows[2].chance = 0;
		GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
		gs.CreatePetByGacha();
		gs.CreatePetByGacha();
		Assert.Equal(0, gs.CreatePetByGacha());
		Assert.Equal(new[] { 1001, 1002 }, PM.userPets.Select(p => p.itemCode).OrderBy(x => x));
	}

	// ---------------------------------------------------------------- inventory

	/// <summary>The inventory list (CWeaponFrame) in upgrade (1) or sell (2) view, its row prefab, and the upgrade result popup.</summary>
	static CWeaponFrame Inventory(int view) {
		// The row prefab is built with every label, button and pip row that the list fills for
		// each item.
		GameObject row = Host.Prefab("Assets/InvenRow");
		CUIWeaponData d = row.AddComponent<CUIWeaponData>();
		d.label = Scene.Node(row.transform, "Labels");
		foreach (string l in new[] { "Grade", "DisplayAtk", "Name" }) Txt(d.label, l);
		d.strengthprice = Txt(row.transform, "Button_Reinforce/Price").transform;
		d.sellhprice = Txt(row.transform, "ButtonSell/DisplayPrice").transform;
		d._icon = Scene.Node(row.transform, "Icon", typeof(Image));
		d.skill1 = Scene.Node<Image>(row.transform, "Skill1");
		d.skill2 = Scene.Node<Image>(row.transform, "Skill2");
		d.leafShowUpgrade = Pips(row.transform, "Upgrade").gameObject.AddComponent<LeafShowUpgrade>();
		Pips(row.transform, "Strength");
		for (int i = 1; i <= 3; i++) Scene.Node(row.transform, "add/Level/" + i);
		Scene.Node(row.transform, "2");
		Txt(row.transform, "02_Button_OFF/Label2/Equipment");
		// The sell button's frame points back at its row, so selling can remove that row.
		Scene.Node<CWeaponSell>(row.transform, "ButtonSell/Button").frame = row;
		Transform list = Open("PopUpUI/Inven/Scroll/Frame");
		CWeaponFrame f = list.gameObject.AddComponent<CWeaponFrame>();
		f.prefb = row;
		// The upgrade result popup that a confirmed upgrade shows and fills.
		ItemPanel(UI, "PopUpUI/Popup_Item_R/Popup_Item_R/Item");
		// The statics are set before the frame, and changed is true, so the list is filled with
		// one row per owned item in the chosen view.
		CWeaponFrame.type = view;
		CWeaponFrame.itemType = 2;
		CWeaponFrame.changed = true;
		Host.Frame();
		return f;
	}

	static CUIWeaponData Row(CWeaponFrame f, string code) {
		// Linear search over the list's rows; returns null when no row has that code.
		foreach (Transform t in f.transform) if (t.GetComponent<CUIWeaponData>().data.itemindex == code) return t.GetComponent<CUIWeaponData>();
		return null;
	}

	[Fact]
	public void TheInventoryListsTheItemsAndUpgradesOneForGold() {
		Begin();
		Own("sw_0002");
		PD.gold = 1000;
		CWeaponFrame f = Inventory(1);
		Assert.Equal(PM.userweapons.Count, f.transform.childCount);
		CUIWeaponData row = Row(f, "sw_0002");
		Assert.Equal("Iron Sword", row.label.FindChild("Name").GetComponent<Text>().text);
		// The upgrade price label reads 50 before the upgrade and 100 after it. Gold goes from
		// 1000 to 950 and the result popup shows the new attack.
		Assert.Equal("50", row.strengthprice.GetComponent<Text>().text);
		row.popupstrength();
		Ok();
		Assert.Equal(950, PD.gold);
		Assert.Equal(1, row.data.strength);
		Assert.True(row.data.atk > 10);
		Assert.Equal("100", row.strengthprice.GetComponent<Text>().text);
		Assert.True(UI.FindChild("PopUpUI/Popup_Item_R").gameObject.activeSelf);
		Assert.Equal("ATK + " + row.data.atk, UI.FindChild("PopUpUI/Popup_Item_R/Popup_Item_R/Item/Labels/DisplayAtk").GetComponent<Text>().text);
		Play.Start(keepData: true);
		Assert.Equal(1, PM.GetUserData("sw_0002").strength);
	}

	[Fact]
	public void UpgradingArmourNotWornKeepsTheDefenceOfTheArmourWorn() {
		Begin();
		Own("am_011");
		PD.gold = 1000;
		// Computed first, so defence already equals the worn armour's value before the unworn
		// am_011 is upgraded.
		CPlayerController.CalDefence();
		int worn = PM.GetUserData(PM.BodyCode).atk;
		Assert.Equal(worn, CPlayerController.defence);
		CWeaponFrame f = Inventory(1);
		CUIWeaponData row = Row(f, "am_011");
		row.popupstrength();
		Ok();
		Assert.Equal(1, row.data.strength);
		// Own gave am_011 a starting value of 10, so one upgrade adds the table's armour strength
		// to 10.
		Assert.Equal(10 + CGameSystemManager.Instance.getStrengthArmor("am_011"), row.data.atk);
		Assert.Equal(worn, CPlayerController.defence);
	}

	[Fact]
	public void UpgradingAWeaponNotHeldKeepsTheAttackOfTheWeaponHeld() {
		Begin();
		Own("sw_0002");
		PD.gold = 1000;
		CCheckWeapontoMob held = PM.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>();
		int atk = held.atk;
		CUIWeaponData row = Row(Inventory(1), "sw_0002");
		row.popupstrength();
		Ok();
		Assert.Equal(1, row.data.strength);
		Assert.Equal(atk, held.atk);
	}

	[Fact]
	public void SellingAnItemPaysATenthAndRemovesItsRow() {
		Begin();
		Own("sw_0003");
		// Starting from 0, the sale of sw_0003 must leave exactly a tenth of its price, 10 gold.
		PD.gold = 0;
		CWeaponFrame f = Inventory(2);
		int rows = f.transform.childCount;
		CUIWeaponData row = Row(f, "sw_0003");
		Assert.True(row.transform.FindChild("ButtonSell").gameObject.activeSelf);
		// The held weapon's row hides its sell button; only unheld items can be sold.
		Assert.False(Row(f, PM.default_weapone.name).transform.FindChild("ButtonSell").gameObject.activeSelf);
		row.transform.FindChild("ButtonSell/Button").GetComponent<CWeaponSell>().pressSell();
		Ok();
		Assert.Equal(10, PD.gold);
		Assert.Equal(rows - 1, f.transform.childCount);
		Assert.Equal(0, Owned("sw_0003"));
		// The sold code must no longer appear anywhere in the saved text.
		Assert.DoesNotContain("sw_0003", Play.Saved);
	}

	[Fact]
	public void TheInfoButtonShowsTheItemWithItsUpgrades() {
		Begin();
		Own("sw_0003");
		// Strength 2: the info popup must light pips 1 and 2, leave pip 3 off and hide pips past
		// the item's maximum, such as 7.
		PM.GetUserData("sw_0003").strength = 2;
		CWeaponFrame f = Inventory(1);
		CButtonInfoPopup info = Scene.Node<CButtonInfoPopup>(UI, "PopUpUI/Inven/Info", typeof(AudioSource));
		Scene.Node(info.transform, "Sound", typeof(AudioSource));
		info.callui = "Popup_Item_R";
		info.weapondata = Row(f, "sw_0003");
		Host.Frame();
		// The popup is hidden before popupon, so the test sees the button open it.
		UI.FindChild("PopUpUI/Popup_Item_R/Popup_Item_R").gameObject.SetActive(false);
		LeafShowUpgrade pips = UI.FindChild("PopUpUI/Popup_Item_R/Popup_Item_R/Item/Upgrade").GetComponent<LeafShowUpgrade>();
		pips.upgradeOn = Resources.Load<Sprite>("on");
		info.popupon();
		Transform item = UI.FindChild("PopUpUI/Popup_Item_R/Popup_Item_R/Item");
		Assert.True(item.gameObject.activeInHierarchy);
		Assert.Equal("Steel Sword", item.FindChild("Labels/Name").GetComponent<Text>().text);
		Assert.True(item.FindChild("Labels/SkillName2").gameObject.activeSelf);
		Assert.Same(pips.upgradeOn, item.FindChild("Upgrade/2").GetComponent<Image>().sprite);
		Assert.NotSame(pips.upgradeOn, item.FindChild("Upgrade/3").GetComponent<Image>().sprite);
		Assert.False(item.FindChild("Upgrade/7").gameObject.activeSelf);
	}

	// ---------------------------------------------------------------- coupons

	static Text CouponResult { get { return UI.FindChild("PopUpUI/Coupon/Frame/Frame_moggle/Label/Text").GetComponent<Text>(); } }

	/// <summary>
	/// Resets the result frame and its four labels to hidden. Then redeems the code through the Box
	/// button's checkcoupon.
	/// </summary>
	static void Redeem(string code) {
		Transform c = Open("PopUpUI/Coupon");
		Scene.Node(c, "Frame/Frame_moggle").gameObject.SetActive(false);
		foreach (string l in new[] { "Text", "Reward1", "Reward2", "Reward3" }) Txt(c, "Frame/Frame_moggle/Label/" + l).gameObject.SetActive(false);
		CUICouponGet get = Scene.Node<CUICouponGet>(Open("PopUpUI/Coupon/Input/Panel/Box"), "Button");
		get._text = Txt(c, "Input/Panel/Box/Code", code);
		get.checkcoupon();
	}

	[Fact]
	public void AValidCouponGrantsOnceAndIsThenRefused() {
		Begin();
		int gold = PD.gold;
		// This code grants 2000 gold, shows the result frame, hides the input panel and saves its
		// first four characters as used.
		Redeem("X174AAAA2J0G");
		Assert.Equal(gold + 2000, PD.gold);
		Assert.True(UI.FindChild("PopUpUI/Coupon/Frame/Frame_moggle").gameObject.activeSelf);
		Assert.False(UI.FindChild("PopUpUI/Coupon/Input/Panel").gameObject.activeSelf);
		Assert.Contains("X174", Play.Saved);
		Play.Start(keepData: true);
		// Differs from the first code only in characters 5 to 8. After a restart it must be
		// refused as already used and grant nothing.
		Redeem("X174BBBB2J0G");
		Assert.Equal(gold + 2000, PD.gold);
		Assert.Equal("이미 사용한 쿠폰입니다.", CouponResult.text);
	}

	[Theory]
	[InlineData("ZZZZAAAAQQQQ")]
	[InlineData("X174AAAA2J0")]
	[InlineData("1Q73AAAATED")]
	public void AnUnknownOrMalformedCouponIsRefused(string code) {
		Begin();
		// Each refused code leaves gold, items and the used-coupon list as they were. Two of the
		// three codes are one character short of the twelve used elsewhere.
		int gold = PD.gold, owned = PM.userweapons.Count;
		Redeem(code);
		Assert.Equal("잘못된 쿠폰 번호 입니다.", CouponResult.text);
		Assert.Equal(gold, PD.gold);
		Assert.Equal(owned, PM.userweapons.Count);
		Assert.Empty(PD.usedcoupon);
	}

	[Fact]
	public void ACouponWeaponIsAddedFromItsPrefab() {
		Begin();
		// The coupon's weapon is added with its table index, and its name fills the Reward1 label.
		Redeem("1Q73AAAATED1");
		UserWeapon w = PM.GetUserData("sw_09011");
		Assert.NotNull(w);
		Assert.Equal(PM.WeaponCodeToIndex("sw_09011"), w.tableindex);
		Assert.Equal(w.name, UI.FindChild("PopUpUI/Coupon/Frame/Frame_moggle/Label/Reward1").GetComponent<Text>().text);
	}

	[Fact]
	public void TheCouponFieldKeepsAtMostThirteenCharacters() {
		Begin();
		InputField f = Scene.Node<InputField>(Open("PopUpUI/Coupon/Input"), "Field");
		CUICouponInput input = f.gameObject.AddComponent<CUICouponInput>();
		Host.Frame();
		// "X174-AAAA-2J0" has 13 characters and is kept. Adding a 14th, then calling check again,
		// cuts the text back.
		f.text = "X174-AAAA-2J0";
		input.check();
		f.text = "X174-AAAA-2J0G";
		input.check();
		Assert.Equal("X174-AAAA-2J0", f.text);
	}

	// ---------------------------------------------------------------- hero notes

	static readonly string[] QuestIds = { "level0001", "level0002", "level0003", "object0001", "object0002", "object0003", "object0004", "level0011", "level0021" };

	/// <summary>The hero-note list: one row per note from the A/B row prefabs, with the quest icons it copies.</summary>
	static CUIHeroNoteFrameManager HeroNotes() {
		Transform notes = Open("PopUpUI/HeroNote");
		Transform old = notes.FindChild("List");
		// Removes a List left by an earlier call in the same game, so a call after a restart
		// builds a fresh list.
		if (old != null) UnityEngine.Object.DestroyImmediate(old.gameObject);
		GameObject[] rows = new GameObject[2];
		for (int r = 0; r < 2; r++) {
			rows[r] = Host.Prefab("Assets/NoteRow" + r);
			Transform t = rows[r].transform;
			// Each row prefab gets seven icon slots, "0" to "6", each with a CUIHeroNoteIcon.
			for (int j = 0; j < 7; j++) Scene.Node(t, j + "/Icon", typeof(Image)).parent.gameObject.AddComponent<CUIHeroNoteIcon>();
			Scene.Node(t, "Button02/GButton02/Button", typeof(CUIHeroNoteGetReward)).parent.gameObject.SetActive(false);
			Scene.Node(t, "Button02/GButton01");
			Scene.Node(t, "Button01").gameObject.SetActive(false);
			Txt(t, "Button02/Label/Value");
			// Only coin child 0 starts active.
			for (int k = 0; k < 3; k++) Scene.Node(t, "Button02/Reward/Coin/" + k).gameObject.SetActive(k == 0);
		}
		GameObject icons = new GameObject("Icons");
		foreach (string q in QuestIds) Scene.Node(icons.transform, q, typeof(SpriteRenderer));
		Transform list = Scene.Node(notes, "List");
		// The list stays inactive while the manager's fields are set. Its wake-up code therefore
		// runs only at SetActive(true), when the fields are already filled.
		list.gameObject.SetActive(false);
		CUIHeroNoteFrameManager m = list.gameObject.AddComponent<CUIHeroNoteFrameManager>();
		m.typeA = rows[0];
		m.typeB = rows[1];
		m.icons = icons;
		m.select = Scene.Node(notes, "Select").gameObject;
		m._text = Txt(notes, "Text");
		list.gameObject.SetActive(true);
		// Two frames let the manager create its note rows.
		Host.Frames(2);
		return m;
	}

	[Fact]
	public void AFinishedNotesRewardIsClaimedOnce() {
		Begin();
		// Every finished quest also gets a time record, so the two lists stay the same length.
		foreach (string q in new[] { "level0011", "object0004" }) { PD.finishquests.Add(q); PD.timerecord.Add(0); }
		int dia = PD.dia;
		Transform list = HeroNotes().transform, row = list.GetChild(1);
		// With those quests done, row 1's reward button shows and row 0's stays hidden. Claiming
		// it adds 10 dia and unlocks exactly one achievement.
		Assert.True(row.FindChild("Button02/GButton02").gameObject.activeSelf);
		Assert.False(list.GetChild(0).FindChild("Button02/GButton02").gameObject.activeSelf);
		Assert.Equal("10", row.FindChild("Button02/Label/Value").GetComponent<Text>().text);
		row.FindChild("Button02/GButton02/Button").GetComponent<CUIHeroNoteGetReward>().select();
		Assert.Equal(dia + 10, PD.dia);
		Assert.Equal(new[] { "achievement_note_2" }, GooglePlayGames.PlayGamesPlatform.Instance.achievements.Keys);
		Play.Start(keepData: true);
		CTransLateSystemManager.Instance.laniso = "en";
		// After the restart, row 1 shows Button01 instead of Button02, so the claim was saved and
		// cannot be made again.
		row = HeroNotes().transform.GetChild(1);
		Assert.False(row.FindChild("Button02").gameObject.activeSelf);
		Assert.True(row.FindChild("Button01").gameObject.activeSelf);
	}

	[Fact]
	public void ANotesIconShowsItsQuestText() {
		Begin();
		CUIHeroNoteFrameManager m = HeroNotes();
		Transform row = m.transform.GetChild(2);
		// Row 2's icon slot "1" stays hidden and its value label shows a reward name instead of an
		// amount.
		Assert.False(row.FindChild("1").gameObject.activeSelf);
		Assert.Equal("Hero Sword", row.FindChild("Button02/Label/Value").GetComponent<Text>().text);
		// Selecting icon "3" of row 0 writes that quest's text into the shared label and moves the
		// select marker onto the icon.
		m.transform.GetChild(0).FindChild("3").GetComponent<CUIHeroNoteIcon>().select();
		Assert.Contains(CTransLateSystemManager.Instance.getTransLation("object0001"), m._text.text);
		Assert.Equal(m.transform.GetChild(0).FindChild("3").position, m.select.transform.position);
	}
}
