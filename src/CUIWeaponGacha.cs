/*
 * Runs a paid random draw of a weapon or an armor piece and lets the player keep it, upgrade an
 * owned copy, or sell it. A purchase method charges dia and activates the object. OnEnable then
 * rolls the item and fills the two result panels, and Update steps through the box animations
 * before showing the choices. The static gachaType must be set before activation, since OnEnable
 * reads it to pick the table. newWeapone carries the rolled item from OnEnable through Update and
 * the button handlers until close clears it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class CUIWeaponGacha : MonoBehaviour {
  /// <summary>
  /// Animation step polled by Update: 0 waits for clip "01", 1 waits for clip "02", 2 waits for the
  /// popup's "Start" clip, and 3 does nothing until close resets it to 0.
  /// </summary>
  private int state = 0;
  /// <summary>
  /// Static, and read in OnEnable, which Unity calls synchronously inside SetActive(true), so the
  /// purchase methods assign it just before activating.
  /// </summary>
  public static GameItemType gachaType = GameItemType.Weapon;
  public static CUIWeaponGacha Ins { get; private set; }
  /// <summary>
  /// Template for the effect setSuccess clones when the upgrade bonus equals its minimum; great is
  /// cloned otherwise.
  /// </summary>
  public GameObject success;
  public GameObject great;
  private Animation _animation;
  private AnimationState _animationstate;
  /// <summary>
  /// Checks cost before bag space, so a player short of dia sees the charge popup even when the bag
  /// is also full.
  /// </summary>
  public void GachaForWeapon() {
    // A weapon draw costs 18 dia; with 17 the charge screen opens, nothing is deducted and this
    // object hides itself.
    if(CPlayerData.Instance.dia < 18) {
      transform.root.FindChild("PopUpUI/Charge").GetComponent<CUICharge>().onDiaTap();
      this.gameObject.SetActive(false);
      return;
    }
    //check invenFull
    else if(CPrefabManager.Instance.IsBagFull) {
      CPublicPopup.Instance.transform.parent.gameObject.SetActive(true);
      CPublicPopup.Instance.gameObject.SetActive(true);
      CPublicPopup.Instance.setTextInvenFull();
      this.gameObject.SetActive(false);
      return;
    }
    // Dia is deducted only after both checks pass, and gachaType is set before activation so the
    // roll uses the weapon table.
    CPlayerData.Instance.dia = CPlayerData.Instance.dia - 18;
    gachaType = GameItemType.Weapon;
    this.gameObject.SetActive(true);
  }
  //아머가챠
  public void GachaForAmmor() {
    // An armor draw costs 25 dia and otherwise follows the same checks and order as the weapon
    // draw.
    if(CPlayerData.Instance.dia < 25) {
      transform.root.FindChild("PopUpUI/Charge").GetComponent<CUICharge>().onDiaTap();
      this.gameObject.SetActive(false);
      return;
    }
    //check invenFull
    else if(CPrefabManager.Instance.IsBagFull) {
      CPublicPopup.Instance.transform.parent.gameObject.SetActive(true);
      CPublicPopup.Instance.gameObject.SetActive(true);
      CPublicPopup.Instance.setTextInvenFull();
      this.gameObject.SetActive(false);
      return;
    }
    CPlayerData.Instance.dia = CPlayerData.Instance.dia - 25;
    gachaType = GameItemType.Ammor;
    this.gameObject.SetActive(true);
  }
  private void Awake() {
    Ins = this;
  }
  // Use this for initialization
  void Start() {
    // Caches the box's Animation and the state of clip "01", which Update polls to know when the
    // opening clip is done.
    _animation = transform.FindChild("box/BoxRoot/Box2 (1)").GetComponent<Animation>();
    _animationstate = _animation["01"];
  }

  // Update is called once per frame
  void Update() {

    // An AnimationState's enabled flag goes false once its clip stops, so each step waits on that
    // before moving on.
    if(state == 0) {
      if(!_animationstate.enabled) {
        state = 1;
        _animation.Play("02");
        _animationstate = _animation["02"];
      }
    }
    else if(state == 1) {
      // After clip "02" ends, both result panels are shown and Toggle2 gets a template built from
      // three translation keys. Its [gold], [s] and [ns] placeholders are filled in state 2.
      if(!_animationstate.enabled) {
        transform.FindChild("gachapopup").gameObject.SetActive(true);
        transform.FindChild("gachapopup_r").gameObject.SetActive(true);
        transform.FindChild("gachapopup/Item/Labels/AddAtk").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Toggle2/Text").GetComponent<Text>().text = CTransLateSystemManager.Instance.getTransLation("popup_0013") + "\n\n" + CTransLateSystemManager.Instance.getTransLation("popup_0014") + "\n" + CTransLateSystemManager.Instance.getTransLation("popup_0015");
        state = 2;
      }
    }
    else if(state == 2) {
      // Waits for the left panel's "Start" clip. It then hides the box and chooses which buttons
      // to offer by searching the owned list for the rolled item's index.
      Animation anim = transform.FindChild("gachapopup").GetComponent<Animation>();
      if(!anim["Start"].enabled) {
        transform.FindChild("box").gameObject.SetActive(false);
        //textOn
        state = 3;
        // 이미 있는지 없는지 검색.......
        for(int i = 0; i < CPrefabManager.Instance.userweapons.Count; i++) {
          // 이미 있으면
          if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(newWeapone.itemindex)) {
            //무기강화
            if(CPrefabManager.Instance.userweapons[i].maxstrength + 3
                <= CPrefabManager.Instance.userweapons[i].strength) {
              // A duplicate counts as maxed when strength is at least maxstrength + 3. For
              // example, maxstrength 5 with strength 8 gives 8 >= 8. The prompt is rebuilt with a
              // different middle line and both OK and Strength are hidden, so only the sale
              // remains.
              transform.FindChild("Toggle2/Text").GetComponent<Text>().text = CTransLateSystemManager.Instance.getTransLation("popup_0013") + "\n \n" + CTransLateSystemManager.Instance.getTransLation("popup_0038") + "\n" + CTransLateSystemManager.Instance.getTransLation("popup_0015");
              // The sale price is a tenth of the price, truncated: a price of 1234 gives 123.
              string selltext = transform.FindChild("Toggle2/Text").GetComponent<Text>().text.Replace("[gold]",((int)(newWeapone.price * 0.1f)).ToString());
              transform.FindChild("Toggle2/Text").GetComponent<Text>().text = selltext;
              transform.FindChild("Toggle2").gameObject.SetActive(true);
              transform.FindChild("gachapopup_r/Item/01_OKButton").gameObject.SetActive(false);
              transform.FindChild("gachapopup_r/Item/Strength_Button").gameObject.SetActive(false);
            }
            else {
              // Below the cap, the Strength button is offered. With strength 3, [s] becomes "3"
              // and [ns] becomes "4".
              transform.FindChild("gachapopup_r/Item/01_OKButton").gameObject.SetActive(false);
              transform.FindChild("gachapopup_r/Item/Strength_Button").gameObject.SetActive(true);
              string selltext = transform.FindChild("Toggle2/Text").GetComponent<Text>().text.Replace("[gold]",((int)(newWeapone.price * 0.1f)).ToString());
              string strengthtext = selltext.Replace("[s]",CPrefabManager.Instance.userweapons[i].strength.ToString());
              string upgradetext = strengthtext.Replace("[ns]",(CPrefabManager.Instance.userweapons[i].strength + 1).ToString());
              transform.FindChild("Toggle2/Text").GetComponent<Text>().text = upgradetext;
              transform.FindChild("Toggle2").gameObject.SetActive(true);
            }
            // Returning at the first owned match skips the new-item buttons below.
            return;
          }
        }
        //없으면
        transform.FindChild("gachapopup_r/Item/01_OKButton").gameObject.SetActive(true);
        // No owned copy was found, so the item can be taken with OK. The Toggle prompt prepared in
        // OnEnable offers it for sale instead.
        transform.FindChild("gachapopup_r/Item/Strength_Button").gameObject.SetActive(false);
        transform.FindChild("Toggle").gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// Replays clip "01" and resets state, so the next activation starts the box sequence again. The
  /// null check covers a close before Start has cached the Animation.
  /// </summary>
  public void close() {
    state = 0;
    if(_animation != null) {
      _animation.Play("01");
      _animationstate = _animation["01"];
    }
    transform.FindChild("box").gameObject.SetActive(true);
    transform.FindChild("gachapopup").gameObject.SetActive(false);
    transform.FindChild("gachapopup_r").gameObject.SetActive(false);

    newWeapone = null;
    this.gameObject.SetActive(false);
  }


  /// <summary>
  /// The item rolled in OnEnable; it stays set until close clears it.
  /// </summary>
  public UserWeapon newWeapone;
  void OnEnable() {
    // Random.Range with int arguments returns a whole number from 0 to 99. The weapon table reads
    // it, while the armor draw does not use it.
    float rand = UnityEngine.Random.Range(0,100);
    string scode = string.Empty;
    if(gachaType.Equals(GameItemType.Weapon))
      scode = CGameSystemManager.Instance.getGachaItem(rand);
    else if(gachaType.Equals(GameItemType.Ammor))
      scode = GameSystem.Ins.GetGachaAmmor();
    else {
      // Any other gachaType logs and returns before the panels are filled, leaving newWeapone as
      // it was.
      Debug.LogError("err");
      return;
    }

    //new weapone
    string name = string.Empty;
    int sel = 0;
    int maxs = 0;
    int atk = 0;

    // Holds the armor's def, which is stored in the same slot that weapons use for attack.
    int armor = 0;
    int tableindex = 0;

    if(gachaType.Equals(GameItemType.Weapon)) {
      // Weapon stats come from the weapon table by code. The name is translated and tableindex is
      // the position later used to equip the model.
      WeaponContent wp = CGameSystemManager.Instance.GetWeaponInfo(scode);
      name = CTransLateSystemManager.Instance.getTransLation(wp.strIndex);
      sel = wp.iSellCost;
      maxs = wp.iMaxstength;
      atk = wp.iAtt;
      tableindex = CPrefabManager.Instance.WeaponCodeToIndex(scode);
      newWeapone = new UserWeapon(name,scode,sel,maxs,0,atk,tableindex,0);
      newWeapone.type = UserWeapon.TYPE_WEAPON;
      // The left panel always shows the new roll. The right panel shows the owned copy when
      // GetUserData finds one, so current stats can be compared.
      transform.FindChild("gachapopup/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);

      UserWeapon duplicatedWeapon = CPrefabManager.Instance.GetUserData(newWeapone.itemindex);
      if(duplicatedWeapon != null) {
        transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(duplicatedWeapon);
      }
      else {
        transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);
      }
    }
    else if(gachaType.Equals(GameItemType.Ammor)) {
      // Armor takes its name straight from the table without translation, passes 0 for the table
      // index, and passes 1 where weapons pass 0.
      AmorContent ai = CGameSystemManager.Instance.GetAmorInfo(scode);
      name = ai.name;
      sel = ai.price;
      maxs = ai.maxStrength;
      armor = ai.def;
      newWeapone = new UserWeapon(name,scode,sel,maxs,0,armor,0,1);
      newWeapone.type = UserWeapon.TYPE_AMMOR;
      transform.FindChild("gachapopup/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);

      UserWeapon duplicatedAmmor = CPrefabManager.Instance.GetUserData(newWeapone.itemindex);
      if(duplicatedAmmor != null) {
        transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(duplicatedAmmor);
      }
      else {
        transform.FindChild("gachapopup_r/Item").GetComponent<CUIPopupdatasetting>().setDataGacha(newWeapone);
      }
    }

    // Toggle's sale text uses a tenth of sel for [gold] and stays hidden until Update reveals it
    // for a new item.
    transform.FindChild("Toggle/Text").GetComponent<Text>().text = CTransLateSystemManager.Instance.getTransLation("popup_0015");
    string selltext = transform.FindChild("Toggle/Text").GetComponent<Text>().text.Replace("[gold]",((int)(sel * 0.1f)).ToString());
    transform.FindChild("Toggle/Text").GetComponent<Text>().text = selltext;
    transform.FindChild("Toggle").gameObject.SetActive(false);
    // Forces a full garbage collection after each roll.
    GC.Collect();
  }

  /// <summary>
  /// Upgrade button handler. It re-checks the cap against every owned entry with the rolled index
  /// and calls strength for each one below the cap.
  /// </summary>
  public void strengthWeapone() {
    for(int i = 0; i < CPrefabManager.Instance.userweapons.Count; i++) {
      // 이미 있으면
      if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(newWeapone.itemindex)) {
        if(CPrefabManager.Instance.userweapons[i].maxstrength + 3
            > CPrefabManager.Instance.userweapons[i].strength) {
          this.strength();
          transform.FindChild("Toggle2").gameObject.SetActive(false);
        }
      }
    }
  }

  /// <summary>
  /// Computes the upgrade bonus, adds it to the owned entry's stat, increments strength, saves, and
  /// refreshes the right panel. Only the first owned match is changed.
  /// </summary>
  private void strength() {
    Transform label;
    Transform gachapopup_r;

    for(int i = 0; i < CPrefabManager.Instance.userweapons.Count; i++) {
      if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(newWeapone.itemindex)) {
        label = transform.FindChild("gachapopup/Item/Labels");
        gachapopup_r = transform.FindChild("gachapopup_r");
        gachapopup_r.gameObject.SetActive(true);
        if(newWeapone.type == UserWeapon.TYPE_WEAPON) {
          // All three values are derived from the weapon's base attack and its pre-upgrade
          // strength. They are kept in CPlayerData so setSuccess can compare the bonus with the
          // minimum afterwards.
          CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatGachaStrength(CGameSystemManager.Instance.getWeaponAttack(newWeapone.itemindex),CPrefabManager.Instance.userweapons[i].strength);
          CPlayerData.Instance.addminA = CGameSystemManager.Instance.getStrengthMinValue(CGameSystemManager.Instance.getWeaponAttack(newWeapone.itemindex),CPrefabManager.Instance.userweapons[i].strength);
          CPlayerData.Instance.addmax = CGameSystemManager.Instance.getStrengthMaxValue(CGameSystemManager.Instance.getWeaponAttack(newWeapone.itemindex),CPrefabManager.Instance.userweapons[i].strength);
          Debug.Log("before (" + CPrefabManager.Instance.userweapons[i].atk + ")");
          CPrefabManager.Instance.userweapons[i].atk += CPlayerData.Instance.addatkA;
          Debug.Log("after (" + CPrefabManager.Instance.userweapons[i].atk + ")");
          label.FindChild("DisplayAtk").GetComponent<Text>().text = "ATK + " + CPrefabManager.Instance.userweapons[i].atk;
          // Pushes the new attack into the equipped weapon's hit area so combat uses it straight
          // away, when the upgraded weapon is the equipped one.
          if(newWeapone.itemindex.Equals(CPrefabManager.Instance.default_weapone.name)) {
            // Updates the equipped model's hit area so the new attack applies in combat
            // immediately, without re-equipping.
            CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk = CPrefabManager.Instance.userweapons[i].atk;
          }
          gachapopup_r.FindChild("Item/Labels/AddAtk").GetComponent<Text>().text = "<color=lime>( +" + CPlayerData.Instance.addatkA + " ) </color>";
        }
        else if(newWeapone.type == UserWeapon.TYPE_AMMOR) {
          AmorContent info = CGameSystemManager.Instance.GetAmorInfo(newWeapone.itemindex);
          // For armor, the bonus and minimum both come from getStrengthArmor with the same code,
          // and the maximum is one more than that result.
          CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex);
          CPlayerData.Instance.addminA = CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex);
          CPlayerData.Instance.addmax = CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex) + 1;
          CPrefabManager.Instance.userweapons[i].atk += CGameSystemManager.Instance.getStrengthArmor(newWeapone.itemindex);
          // The armor bonus is added to the atk field, then defence is recalculated from it.
          CPlayerController.CalDefence();

          label.FindChild("DisplayAtk").GetComponent<Text>().text = "DEF + " + CPrefabManager.Instance.userweapons[i].atk;

          gachapopup_r.FindChild("Item/Labels/AddAtk").GetComponent<Text>().text = "<color=lime>( +" + CPlayerData.Instance.addatkA + " ) </color>";
        }

        // Strength is raised only after the bonus is computed, so the bonus always reflects the
        // old level.
        CPrefabManager.Instance.userweapons[i].strength++;
        CGameSystemManager.Instance.writePlayerData();
        this.GetComponent<Animation>().Play();
        // Reloads the right panel from the stored entry so it shows the upgraded values.
        gachapopup_r.FindChild("Item").GetComponent<CUIPopupdatasetting>().setDataGacha(
            CPrefabManager.Instance.GetUserData(newWeapone.itemindex)
        );
        transform.FindChild("gachapopup_r/Item/OKButton").gameObject.SetActive(true);
        CGameSystemManager.Instance.writePlayerData();
        // Saves locally first, then to the cloud.
        CGooglePlayController.Instance.AutoSaveToCloud();
        return;
      }
    }
  }

  /// <summary>
  /// Sale pays a tenth of the price, truncated: a price of 250 gives 25 gold. The rolled item is
  /// not added to the owned list.
  /// </summary>
  public void sellWeapone() {
    CPlayerData.Instance.gold += (int)(this.newWeapone.price * 0.1f);
    transform.FindChild("Toggle").gameObject.SetActive(false);
    transform.FindChild("Toggle2").gameObject.SetActive(false);
    CGameSystemManager.Instance.writePlayerData();
    CGooglePlayController.Instance.AutoSaveToCloud();
  }

  /// <summary>
  /// Chooses the effect from the bonus that strength left in CPlayerData. The clone is placed at
  /// the template's position and activated.
  /// </summary>
  public void setSuccess() {
    if(CPlayerData.Instance.addatkA == CPlayerData.Instance.addminA) {
      GameObject go = Instantiate(success);
      go.transform.position = success.transform.position;
      go.SetActive(true);
    }
    else {
      GameObject go = Instantiate(great);
      go.transform.position = great.transform.position;
      go.SetActive(true);
    }
    // Clears the bonus values so an old upgrade cannot affect the next effect choice.
    CPlayerData.Instance.addatkA = 0;
    CPlayerData.Instance.addminA = 0;
    CPlayerData.Instance.addmax = 0;
  }

  /// <summary>
  /// Take button handler. It adds a fresh copy of the rolled item to the owned list and equips it
  /// at once.
  /// </summary>
  public void getWeaponeA() {
    transform.FindChild("Toggle").gameObject.SetActive(false);
    CPlayerController playerController = GameObject.Find("Player").GetComponent<CPlayerController>();
    if(newWeapone.type == UserWeapon.TYPE_WEAPON) {
      // tableindex selects the prefab in weapone, which becomes the default weapon before the
      // model is swapped.
      CPrefabManager.Instance.default_w_idx = newWeapone.tableindex;
      CPrefabManager.Instance.default_weapone = CPrefabManager.Instance.weapone[newWeapone.tableindex];

      GameObject weapon = GameUtil.ChangeWeaponA(playerController,CPrefabManager.Instance.weapone[newWeapone.tableindex]);
      GameEvent.OnChangedWeapon.Invoke();

      string name = newWeapone.name;
      int sel = newWeapone.price;
      int maxs = newWeapone.maxstrength;
      int atk = newWeapone.atk;
      UserWeapon seletedUserWeapone = new UserWeapon(name,newWeapone.itemindex,sel,maxs,0,atk,newWeapone.tableindex,0);
      seletedUserWeapone.type = UserWeapon.TYPE_WEAPON;
      CPrefabManager.Instance.userweapons.Add(seletedUserWeapone);
      // Both skill buttons are hidden first, then re-shown by skill count: one skill shows only
      // Skill, two or more show both.
      transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(false);
      transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(false);
      if(weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 0) {
        transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(true);
        transform.root.FindChild("HUD/Joystick/Canvas/Skill").GetComponent<CButtonGetEventRight>().setSkill();
      }
      if(weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 1) {
        transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(true);
        transform.root.FindChild("HUD/Joystick/Canvas/Skill2").GetComponent<CButtonGetEventRight>().setSkill();
      }
      CGameSystemManager.Instance.writePlayerData();
      // Puts the hero back into idle after the weapon change.
      Hero.ins.unit.In_Idle();

    }
    else if(newWeapone.type == UserWeapon.TYPE_AMMOR) {
      // Armor is added to the owned list and becomes the body. The weapon is then rebuilt so the
      // skill buttons can be refreshed the same way as for weapons.
      string name = newWeapone.name;
      int sel = newWeapone.price;
      int maxs = newWeapone.maxstrength;
      int atk = newWeapone.atk;
      UserWeapon seletedUserWeapone = new UserWeapon(name,newWeapone.itemindex,sel,maxs,0,atk,0,1);
      seletedUserWeapone.type = UserWeapon.TYPE_AMMOR;

      CPrefabManager.Instance.userweapons.Add(seletedUserWeapone);
      CPrefabManager.Instance.BodyCode = newWeapone.itemindex;
      GameUtil.ChangeBody(playerController.transform);
      GameObject weapon = GameUtil.ChangeWeapon(playerController);
      GameEvent.OnChangedCostume.Invoke();

      transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(false);
      transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(false);
      if(weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 0) {
        transform.root.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(true);
        transform.root.FindChild("HUD/Joystick/Canvas/Skill").GetComponent<CButtonGetEventRight>().setSkill();
      }
      if(weapon.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().skillbullet.Length > 1) {
        transform.root.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(true);
        transform.root.FindChild("HUD/Joystick/Canvas/Skill2").GetComponent<CButtonGetEventRight>().setSkill();
      }
      CGameSystemManager.Instance.writePlayerData();
    }
    else
      Debug.Log("err");
  }

}
