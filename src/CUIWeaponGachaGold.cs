/*
 * Sells a random weapon or armor for gold and plays a box-opening sequence that ends in a result
 * popup. GachaForWeapon and GachaForAmmor check gold and bag space, take the price, set the static
 * gachaTypeGold and activate this object. OnEnable then rolls the item into newWeapone and fills
 * both result panels. Update steps through state 0 to 3 as box clips "01" and "02" and the popup's
 * "Start" clip finish. At the end it offers either get or sell for an item the player does not own
 * yet, or upgrade or sell for an owned one. The button handlers getWeaponeA, strengthWeapone,
 * sellWeapone and setSuccess all act on newWeapone and on the bonus fields kept in CPlayerData,
 * and close rewinds the sequence and hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CUIWeaponGachaGold : MonoBehaviour {
    /// <summary>
    /// Picks which table OnEnable draws from. It is written only by the two Gacha methods and read
    /// only in OnEnable, and being static it keeps its value while this object is inactive.
    /// </summary>
    public static GameItemType gachaTypeGold = GameItemType.Weapon;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static CUIWeaponGachaGold Ins { get; private set; }

    /// <summary>
    /// Sequence step polled by Update: 0 waits for box clip "01", 1 waits for clip "02", 2 waits
    /// for the popup "Start" clip, and 3 means finished. close puts it back to 0.
    /// </summary>
    private int state;
    /// <summary>
    /// Gold costs of a weapon draw and an armor draw.
    /// </summary>
    public int wprice, aprice;
    /// <summary>
    /// Effect templates that setSuccess clones at their own positions; success for a minimum-size
    /// bonus, great otherwise.
    /// </summary>
    public GameObject success, great;

    private Animation _animation;
    /// <summary>
    /// The clip state Update polls; its enabled flag going false is taken as the end of that clip.
    /// </summary>
    private AnimationState _animationstate;
    /// <summary>
    /// Item rolled by the last OnEnable. Every button handler reads it, and close clears it to
    /// null.
    /// </summary>
    public UserWeapon newWeapone;

    /// <summary>
    /// Nothing is deducted unless both checks pass. For example, with 900 gold and wprice 1000, the
    /// charge popup opens, the panel hides, and gold stays 900. With a full bag, the inventory-full
    /// message shows instead.
    /// </summary>
    public void GachaForWeapon() {
        if (CPlayerData.Instance.gold < wprice) {
            transform.root.FindChild("PopUpUI/Charge").GetComponent<CUICharge>().onExTap();
            gameObject.SetActive(false);
            return;
        }
        if (CPrefabManager.Instance.IsBagFull) {
            // The popup's parent is activated first, because a child under an inactive parent
            // stays hidden even when the child itself is active.
            CPublicPopup.Instance.transform.parent.gameObject.SetActive(true);
            CPublicPopup.Instance.gameObject.SetActive(true);
            CPublicPopup.Instance.setTextInvenFull();

            gameObject.SetActive(false);
            return;
        }
        CPlayerData.Instance.gold -= wprice;
        // Must be set before SetActive(true) or OnEnable draws the previous type.
        gachaTypeGold = GameItemType.Weapon;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Same flow as GachaForWeapon, but it uses aprice and selects the armor table.
    /// </summary>
    public void GachaForAmmor() {
        if (CPlayerData.Instance.gold < aprice) {
            transform.root.FindChild("PopUpUI/Charge").GetComponent<CUICharge>().onExTap();
            gameObject.SetActive(false);
            return;
        }
        if (CPrefabManager.Instance.IsBagFull) {
            CPublicPopup.Instance.transform.parent.gameObject.SetActive(true);
            CPublicPopup.Instance.gameObject.SetActive(true);
            CPublicPopup.Instance.setTextInvenFull();

            gameObject.SetActive(false);
            return;
        }
        CPlayerData.Instance.gold -= aprice;
        gachaTypeGold = GameItemType.Ammor;
        gameObject.SetActive(true);
    }

    // Use this for initialization
    private void Awake() {
        // Awake runs before the first OnEnable and Start.
        Ins = this;
    }

    // Use this for initialization
    private void Start() {
        // Start runs once, after the first OnEnable, so _animation is still null if close is
        // called before then; close checks for that.
        _animation = transform.FindChild("box/BoxRoot/Box2 (1)").GetComponent<Animation>();
        // State 0 of Update waits on this clip state.
        _animationstate = _animation["01"];
    }

    // Update is called once per frame
    private void Update() {
        // Each branch advances only when its clip has stopped, so one step happens per finished
        // animation.
        if (state == 0) {            
            if (_animationstate.enabled == false) {
                state = 1;
                // Starts the second box clip and switches the polled state to it, so state 1 waits
                // on "02" and not on the finished "01".
                _animation.Play("02");
                _animationstate = _animation["02"];
            }
        } else if (state == 1) {
            if (_animationstate.enabled == false) {
                // Shows both result panels and clears the AddAtk label left from an earlier
                // upgrade.
                transform.FindChild("gachapopup").gameObject.SetActive(true);
                transform.FindChild("gachapopup_r").gameObject.SetActive(true);
                transform.FindChild("gachapopup/Item/Labels/AddAtk").GetComponent<Text>().text = string.Empty;
                // Builds the Toggle2 template. Its [gold], [s] and [ns] placeholders are filled in
                // state 2 once the owned copy is known.
                transform.FindChild("Toggle2/Text").GetComponent<Text>().text = CTransLateSystemManager.Instance.getTransLation("popup_0013") + "\n\n" +
                    CTransLateSystemManager.Instance.getTransLation("popup_0014") + "\n" +
                    CTransLateSystemManager.Instance.getTransLation("popup_0015");
                state = 2;
            }
        } else if (state == 2) {
            // Runs every frame until the popup's "Start" clip has stopped.
            Animation anim = transform.FindChild("gachapopup").GetComponent<Animation>();
            if (anim["Start"].enabled == false) {
                transform.FindChild("box").gameObject.SetActive(false);
                // Set before the search below, so the early return inside it still ends the
                // sequence and this step runs only once.
                state = 3;

                // The first owned entry with the same itemindex decides between the upgrade choice
                // and the new-item choice.
                for (int i = 0; i < CPrefabManager.Instance.userweapons.Count; i++) {
                    if (CPrefabManager.Instance.userweapons[i].itemindex.Equals(newWeapone.itemindex)) {
                        // An item at maxstrength + 3 or above cannot be upgraded. With maxstrength
                        // 5, strength 8 is capped, while strength 7 is offered the upgrade shown
                        // as 7 to 8.
                        if (CPrefabManager.Instance.userweapons[i].maxstrength + 3 <= CPrefabManager.Instance.userweapons[i].strength) {
                            // For a capped item, the text uses popup_0038 in place of popup_0014,
                            // and only [gold] is filled.
                            transform.FindChild("Toggle2/Text").GetComponent<UnityEngine.UI.Text>().text = CTransLateSystemManager.Instance.getTransLation("popup_0013") + "\n" + " " + "\n" +
                                CTransLateSystemManager.Instance.getTransLation("popup_0038") + "\n" +
                                CTransLateSystemManager.Instance.getTransLation("popup_0015");
                            // Sale refund is 10% of the rolled price, truncated: price 155 gives
                            // 15.5, shown as 15.
                            string selltext = transform.FindChild("Toggle2/Text").GetComponent<UnityEngine.UI.Text>().text.Replace("[gold]", ((int)(newWeapone.price * 0.1f)).ToString());
                            transform.FindChild("Toggle2/Text").GetComponent<UnityEngine.UI.Text>().text = selltext;
                            transform.FindChild("Toggle2").gameObject.SetActive(true);
                            // Hides both panel buttons, so only the Toggle2 choices remain for a
                            // capped item.
                            transform.FindChild("gachapopup_r/Item/01_OKButton").gameObject.SetActive(false);
                            transform.FindChild("gachapopup_r/Item/Strength_Button").gameObject.SetActive(false);
                        } else {
                            transform.FindChild("gachapopup_r/Item/01_OKButton").gameObject.SetActive(false);
                            transform.FindChild("gachapopup_r/Item/Strength_Button").gameObject.SetActive(true);
                            // [gold] is the refund, [s] the owned copy's current strength, and
                            // [ns] the strength after one upgrade.
                            string selltext = transform.FindChild("Toggle2/Text").GetComponent<UnityEngine.UI.Text>().text.Replace("[gold]", ((int)(newWeapone.price * 0.1f)).ToString());
                            string strengthtext = selltext.Replace("[s]", CPrefabManager.Instance.userweapons[i].strength.ToString());
                            string upgradetext = strengthtext.Replace("[ns]", (CPrefabManager.Instance.userweapons[i].strength + 1).ToString());
                            transform.FindChild("Toggle2/Text").GetComponent<UnityEngine.UI.Text>().text = upgradetext;
                            transform.FindChild("Toggle2").gameObject.SetActive(true);
                        }
                        // Skips the new-item setup below once an owned copy has been handled.
                        return;
                    }
                }
                // No owned copy exists: the OK button and the Toggle get-or-sell choice are shown
                // instead of the upgrade path.
                transform.FindChild("gachapopup_r/Item/01_OKButton").gameObject.SetActive(true);
                transform.FindChild("gachapopup_r/Item/Strength_Button").gameObject.SetActive(false);
                transform.FindChild("Toggle").gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Rewinds to box clip "01" with state 0, so the next opening replays the whole sequence. It
    /// also restores the box hidden in state 2 and hides both result panels.
    /// </summary>
    public void close() {
        state = 0;
        if (_animation != null) {
            _animation.Play("01");
            _animationstate = _animation["01"];
        }
        transform.FindChild("box").gameObject.SetActive(true);
        transform.FindChild("gachapopup").gameObject.SetActive(false);
        transform.FindChild("gachapopup_r").gameObject.SetActive(false);
        newWeapone = null;
        // Deactivating here means the next activation runs OnEnable again and rolls a fresh item.
        gameObject.SetActive(false);
        
    }

    private void OnEnable() {
        // The integer overload of Random.Range excludes its maximum, so fProb is a whole number
        // from 0 to 99. Only the weapon draw uses it.
        float fProb = UnityEngine.Random.Range(0, 100);
        string itemindex = string.Empty;

        if (gachaTypeGold == GameItemType.Weapon) { //무기 가챠
            itemindex = CGameSystemManager.Instance.getGacha_GoldItem(fProb);                            
        } else if (gachaTypeGold == GameItemType.Ammor) { //갑옷 가챠
            itemindex = GameSystem.Ins.GetGachaAmmorGold();
        } else {
            // Any other type logs and returns before a new item is built, leaving the panels with
            // their previous content.
            Debug.LogError("err");
            return;
        }
        string name = string.Empty;
        int price = 0;
        int maxstrength = 0;
        int Atk = 0;
        int Def = 0;
        int tableindex = 0;
        if (gachaTypeGold == GameItemType.Weapon) { //무기 가챠
            // Weapon names come through the translation table, while armor names below are used as
            // stored.
            WeaponContent _wc = CGameSystemManager.Instance.GetWeaponInfo(itemindex);
            name = CTransLateSystemManager.Instance.getTransLation(_wc.strIndex);
            price = _wc.iSellCost;
            maxstrength = _wc.iMaxstength;
            Atk = _wc.iAtt;
            tableindex = CPrefabManager.Instance.WeaponCodeToIndex(itemindex);
            // A new item starts at strength 0. Weapons pass Atk and armor passes Def in the same
            // slot, which is why the armor's defense later lives in its atk field.
            newWeapone = new UserWeapon(name, itemindex, price, maxstrength, 0, Atk, tableindex, 0);
            newWeapone.type = UserWeapon.TYPE_WEAPON;
            transform.FindChild("gachapopup/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);
            // The left panel shows the rolled item. The right panel shows the owned copy when one
            // exists, and the rolled item otherwise.
            UserWeapon uw = CPrefabManager.Instance.GetUserData(newWeapone.itemindex);
            if (uw != null) {
                transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(uw);
            } else {
                transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);
            }

        } else if (gachaTypeGold == GameItemType.Ammor) { //갑옷 가챠
            AmorContent _ac = CGameSystemManager.Instance.GetAmorInfo(itemindex);
            name = _ac.name;
            price = _ac.price;
            maxstrength = _ac.maxStrength;
            Def = _ac.def;

            // Armor has no table index, so 0 is passed where weapons pass tableindex.
            newWeapone = new UserWeapon(name, itemindex, price, maxstrength, 0, Def, 0, 1);
            newWeapone.type = UserWeapon.TYPE_AMMOR;
            transform.FindChild("gachapopup/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);
            UserWeapon uw = CPrefabManager.Instance.GetUserData(newWeapone.itemindex);
            if (uw != null) {
                transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(uw);
            } else {
                transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);
            }
        }



        // The Toggle text gets the same 10% refund as the sale, using the price read from the
        // rolled item's table.
        transform.FindChild("Toggle/Text").GetComponent<Text>().text = CTransLateSystemManager.Instance.getTransLation("popup_0015");
        string selltext = transform.FindChild("Toggle/Text").GetComponent<Text>().text.Replace("[gold]", ((int)(price * 0.1f)).ToString());
        transform.FindChild("Toggle/Text").GetComponent<Text>().text = selltext;

        // Kept hidden until Update's last step enables it for an item the player does not own.
        transform.FindChild("Toggle").gameObject.SetActive(false);
        // Forces a full garbage collection each time the panel opens.
        System.GC.Collect();
    }

    /// <summary>
    /// Button handler. It re-checks the same cap as Update, so a capped item is never upgraded.
    /// </summary>
    public void strengthWeapone() {
        for (int i = 0; i < CPrefabManager.Instance.userweapons.Count; i++) {
            if (CPrefabManager.Instance.userweapons[i].itemindex.Equals(newWeapone.itemindex)) {
                if (CPrefabManager.Instance.userweapons[i].maxstrength + 3 > CPrefabManager.Instance.userweapons[i].strength) {
                    strength();
                    // Closes the upgrade choice once the upgrade has been applied.
                    transform.FindChild("Toggle2").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Applies one upgrade to the owned entry matching newWeapone. It computes the bonus, adds it
    /// to atk, and stores the bonus and its minimum and maximum in CPlayerData for setSuccess. Then
    /// it raises strength by one, saves, and refreshes the right panel.
    /// </summary>
    private void strength() {
        for (int i = 0; i < CPrefabManager.Instance.userweapons.Count; i++) {
            if (CPrefabManager.Instance.userweapons[i].itemindex.Equals(newWeapone.itemindex)) {
                Transform frame = transform.FindChild("gachapopup/Item/Labels");
                Transform frameg = transform.FindChild("gachapopup_r");
                frameg.gameObject.SetActive(true);
                if (newWeapone.type == UserWeapon.TYPE_WEAPON) {
                    // The bonus uses the strength before the increment below, so that
                    // increment must stay after these calls.
                    CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatGachaStrength(
                            CGameSystemManager.Instance.getWeaponAttack(newWeapone.itemindex), CPrefabManager.Instance.userweapons[i].strength);
                    // The minimum and maximum bonus for this strength. setSuccess compares the
                    // actual bonus with the minimum to choose its effect.
                    CPlayerData.Instance.addminA = CGameSystemManager.Instance.getStrengthMinValue(
                            CGameSystemManager.Instance.getWeaponAttack(newWeapone.itemindex), CPrefabManager.Instance.userweapons[i].strength);
                    CPlayerData.Instance.addmax = CGameSystemManager.Instance.getStrengthMaxValue(
                            CGameSystemManager.Instance.getWeaponAttack(newWeapone.itemindex), CPrefabManager.Instance.userweapons[i].strength);
                    Debug.Log("before (" + CPrefabManager.Instance.userweapons[i].atk + ")");
                    CPrefabManager.Instance.userweapons[i].atk += CPlayerData.Instance.addatkA;
                    Debug.Log("after (" + CPrefabManager.Instance.userweapons[i].atk + ")");
                    frame.FindChild("DisplayAtk").GetComponent<Text>().text = "ATK + " + CPrefabManager.Instance.userweapons[i].atk;
                    // Pushes the new attack onto the active weapon prefab so it applies without
                    // re-equipping, when the upgraded weapon is the equipped one.
                    if (newWeapone.itemindex.Equals(CPrefabManager.Instance.default_weapone.name)) {
                        // The combat component on the weapon prefab keeps its own atk, so it is
                        // overwritten directly.
                        CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk=CPrefabManager.Instance.userweapons[i].atk;
                    }

                    frameg.FindChild("Item/Labels/AddAtk").GetComponent<Text>().text = "<color=lime>( +" + CPlayerData.Instance.addatkA + " ) </color>";
                } else if (newWeapone.type == UserWeapon.TYPE_AMMOR) {
                    AmorContent ac = CGameSystemManager.Instance.GetAmorInfo(newWeapone.itemindex);
                    // For armor, all three values come from getStrengthArmor, with addmax set one
                    // above it.
                    CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex);
                    CPlayerData.Instance.addminA = CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex);
                    CPlayerData.Instance.addmax = CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex) + 1;
                    CPrefabManager.Instance.userweapons[i].atk += CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex);
                    // Defence is recomputed after the armor's stored value changes.
                    CPlayerController.CalDefence();
                    frame.FindChild("DisplayAtk").GetComponent<Text>().text = "DEF + " + CPrefabManager.Instance.userweapons[i].atk;
                    frameg.FindChild("Item/Labels/AddAtk").GetComponent<Text>().text = "<color=lime>( +" + CPlayerData.Instance.addatkA + " ) </color>";
                }
                CPrefabManager.Instance.userweapons[i].strength++;
                // Saves locally before the panel refresh and again before the cloud save.
                CGameSystemManager.Instance.writePlayerData();
                GetComponent<Animation>().Play();
                // Refreshes the right panel from the updated owned entry so it shows the new
                // strength and value.
                frameg.FindChild("Item").GetComponent<CUIPopupdatasetting>().setDataGacha(CPrefabManager.Instance.GetUserData(newWeapone.itemindex));
                transform.FindChild("gachapopup_r/Item/OKButton").gameObject.SetActive(true);
                CGameSystemManager.Instance.writePlayerData();
                CGooglePlayController.Instance.AutoSaveToCloud();

                return;
            }
        }
    }

    public void sellWeapone() {
        // Only gold is added. The rolled item is never put into userweapons on this path.
        CPlayerData.Instance.gold += (int)(newWeapone.price * 0.1f);
        transform.FindChild("Toggle").gameObject.SetActive(false);
        transform.FindChild("Toggle2").gameObject.SetActive(false);
        CGameSystemManager.Instance.writePlayerData();
        CGooglePlayController.Instance.AutoSaveToCloud();
    }

    /// <summary>
    /// A bonus equal to its minimum shows the success effect, and anything else shows great. All
    /// three bonus fields are then reset to 0, so a stale bonus cannot affect the next call.
    /// </summary>
    public void setSuccess() {

        if (CPlayerData.Instance.addatkA == CPlayerData.Instance.addminA) {
            GameObject s = Instantiate(success);
            s.transform.position = success.transform.position;
            s.SetActive(true);
        } else {
            GameObject gr = Instantiate(great);
            gr.transform.position = great.transform.position;
            gr.SetActive(true);
        }
        CPlayerData.Instance.addatkA = 0;
        CPlayerData.Instance.addminA = 0;
        CPlayerData.Instance.addmax = 0;
    }

    /// <summary>
    /// Keeps the rolled item. Weapons are equipped at once through the table index, while armor
    /// changes BodyCode and rebuilds body and weapon. In both cases a strength-0 copy is added to
    /// userweapons and the skill buttons are rebuilt.
    /// </summary>
    public void getWeaponeA() {
        transform.FindChild("Toggle").gameObject.SetActive(false);
        CPlayerController pContrller = GameObject.Find("Player").GetComponent<CPlayerController>();

        if (newWeapone.type == UserWeapon.TYPE_WEAPON) {
            CPrefabManager.Instance.default_w_idx = newWeapone.tableindex;
            CPrefabManager.Instance.default_weapone = CPrefabManager.Instance.weapone[newWeapone.tableindex];
            GameObject weapon = GameUtil.ChangeWeaponA(pContrller, CPrefabManager.Instance.weapone[newWeapone.tableindex]);
            GameEvent.OnChangedWeapon();
            string name = newWeapone.name;
            int price = newWeapone.price;
            int maxstrength = newWeapone.maxstrength;
            int Atk = newWeapone.atk;
            // A separate object is stored, so the owned entry and newWeapone are not the same
            // reference.
            UserWeapon tempW = new UserWeapon(name, newWeapone.itemindex, price, maxstrength, 0, Atk, newWeapone.tableindex, 0);
            tempW.type = UserWeapon.TYPE_WEAPON;
            CPrefabManager.Instance.userweapons.Add(tempW);
            // Both skill buttons are hidden first and then re-enabled by the equipped weapon's
            // skillbullet count. A count of 0 shows none, 1 shows Skill, and 2 or more shows both.
            transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(false);
            transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(false);
            if (weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 0) {
                transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(true);
                transform.root.FindChild("HUD/Joystick/Canvas/Skill").GetComponent<CButtonGetEventRight>().setSkill();
            }
            if (weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 1) {
                transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(true);
                transform.root.FindChild("HUD/Joystick/Canvas/Skill2").GetComponent<CButtonGetEventRight>().setSkill();
            }
            CGameSystemManager.Instance.writePlayerData();
            // Returns the hero to idle after the weapon swap; only the weapon path does this.
            Hero.ins.unit.In_Idle();
        } else if (newWeapone.type == UserWeapon.TYPE_AMMOR) {
            string name = newWeapone.name;
            int price = newWeapone.price;
            int maxstrength = newWeapone.maxstrength;
            int Atk = newWeapone.atk;
            UserWeapon tempW = new UserWeapon(name, newWeapone.itemindex, price, maxstrength, 0, Atk, 0, 1);
            tempW.type = UserWeapon.TYPE_AMMOR;
            CPrefabManager.Instance.userweapons.Add(tempW);

            CPrefabManager.Instance.BodyCode = newWeapone.itemindex;
            GameUtil.ChangeBody(pContrller.transform);
            // After the body swap, the weapon is re-created, and its skill count drives the
            // buttons below.
            GameObject weapon = GameUtil.ChangeWeapon(pContrller);
            GameEvent.OnChangedCostume();
            transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(false);
            transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(false);
            if (weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 0) {
                transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(true);
                transform.root.FindChild("HUD/Joystick/Canvas/Skill").GetComponent<CButtonGetEventRight>().setSkill();
            }
            if (weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 1) {
                transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(true);
                transform.root.FindChild("HUD/Joystick/Canvas/Skill2").GetComponent<CButtonGetEventRight>().setSkill();
            }
            CGameSystemManager.Instance.writePlayerData();
        } else {
            Debug.Log("err");
        }
    }
}
