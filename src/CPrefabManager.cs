/*
 * Persistent manager holding prefab and sprite lists, the player's item list, pets and the current
 * costume code, reached through the lazy Instance property. Instance returns the first manager
 * found in the scene, or instantiates one from Resources "System/PrefabManager". Weapons and armor
 * share one list of UserWeapon entries told apart by type. Start adds a default weapon, clones the
 * costume body, and then destroys this object if another manager exists. Setting BodyCode
 * immediately recalculates player defence.
 */
using UnityEngine;
using System.Collections.Generic;
public class CPrefabManager : MonoBehaviour {

    private static CPrefabManager _instance;
    public List<string> bodybaseidx;

    const string LOAD_CODE_BODY_DEFAULT = "am_001";
    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(gameObject);

        // price is stored as a string on the prefab data, and int.Parse throws FormatException if
        // it is not numeric.
        int price = int.Parse(this.default_weapone.GetComponent<CPrebfSettingData>().price);
        int attack = this.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk;
        // The default entry takes its name from itemname and its itemindex from the prefab name,
        // with current upgrade 0 and type weapon.
        this.userweapons.Add(new UserWeapon(this.default_weapone.GetComponent<CPrebfSettingData>().itemname, this.default_weapone.name, price, this.default_weapone.GetComponent<CPrebfSettingData>().maxStrength, 0, attack,47,UserWeapon.TYPE_WEAPON));
        // Counted here, this count includes this object, so a length above 1 means another manager
        // is already loaded.
        CPrefabManager[] ps = GameObject.FindObjectsOfType<CPrefabManager>();

        this.default_body_clone = Instantiate(GetBodyRes());
        // Parks the clone at -8,000,000 on each axis, away from the visible scene, and parents it
        // under this manager so it is kept across loads with it.
        this.default_body_clone.transform.position = new Vector3(-8000000.0f,-8000000.0f, -8000000.0f);
        this.default_body_clone.transform.parent = transform;
        // Destroy only takes effect at the end of the frame, after the weapon entry and body clone
        // above have already been made on this object.
        if (ps.Length > 1) {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Returns a new list, so adding to or removing from it leaves userweapons unchanged, but the
    /// entries are the same objects.
    /// </summary>
    public List<UserWeapon> GetUserItemWeapon() {
        List<UserWeapon> r = new List<UserWeapon>();
        for (int i = 0; i < userweapons.Count; i++) {
            if (userweapons[i].type == UserWeapon.TYPE_WEAPON) {
                r.Add(userweapons[i]);
            }
        }
        return r;
    }

    /// <summary>
    /// 인덱스로 유저 아이템 리스트에서 해당 아이템을 가져옵니다
    /// </summary>
    public UserWeapon GetUserData(string idx) {
        // Linear search by itemindex; returns the first match, or null if none matches.
        for (int i = 0; i < userweapons.Count; i++) {
            if (userweapons[i].itemindex.Equals(idx)) {
                return userweapons[i];
            }
        }
        return null;
    }
    public List<UserWeapon> GetUserItemAmmor() {
        List<UserWeapon> r = new List<UserWeapon>();
        for (int i = 0; i < userweapons.Count; i++) {
            if (userweapons[i].type == UserWeapon.TYPE_AMMOR) {
                r.Add(userweapons[i]);
            }
        }
        return r;
    }

    string _bodyCode = LOAD_CODE_BODY_DEFAULT;
    public string BodyCode {
        get {
            return _bodyCode;
        }
        // Every assignment triggers CalDefence, even when the value is unchanged.
        set {
            _bodyCode = value;
            CPlayerController.CalDefence();
        }
    }

    /// <summary>
    /// 펫을 가지고 있나?
    /// </summary>
    public bool HasPet(int petCode) {
        for (int i = 0; i < userPets.Count; i++) {
            if (userPets[i].itemCode == petCode) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts weapons and armor together, since both live in userweapons. For example, 18 entries
    /// give false and 19 give true.
    /// </summary>
    public bool IsBagFull {
        get {
            int curWeaponCount = userweapons.Count;
            int widgetCount = 0;
            if (curWeaponCount + widgetCount >= 19) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 캐쉬 바디를 가져옵니다
    /// </summary>
    public GameObject GetBodyRes() {
        // With the default code, this loads "Costume/am_001". Resources.Load returns null when no
        // asset has that path.
        return Resources.Load<GameObject>("Costume/" + BodyCode);
    }
    public static CPrefabManager Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.FindObjectOfType(typeof(CPrefabManager)) as CPrefabManager;
                if (_instance == null) {
                    _instance = Instantiate(Resources.Load<GameObject>("System/PrefabManager")).GetComponent<CPrefabManager>();
                    _instance.name = "PrefabManager";
                }
            }
            return _instance;
        }
    }

    public List<Sprite> playericon;
    public List<Sprite> playeruiicon;
    public List<Sprite> jobicon;
    public List<GameObject> body;
    public GameObject body_contains;
    public List<Sprite> weaponicon;
    public List<GameObject> weapone;
    public List<GameObject> weapone_ui;
    
    public GameObject default_body_clone;
    public GameObject default_weapone;
    public int default_w_idx = 0;
    public int default_b_idx = 0;

    public List<UserWeapon> userweapons = new List<UserWeapon>();
    public List<PetData> userPets = new List<PetData>();
    public int equipPetCode = 0;

    public string body_idx = "0_0";

    public bool isSetting = true;

    /// <summary>
    /// Matches the code against prefab names. An unknown code is logged and returns 0, the same
    /// value as the first prefab.
    /// </summary>
    public int WeaponCodeToIndex(string weaponCode) {
        for (int i = 0; i < weapone.Count; i++) {
            if (weapone[i].name.Equals(weaponCode)) {
                return i;
            }
        }
        Debug.Log(weaponCode);
        Debug.LogError("err");
        return 0;
    }
}

public class UserAmmor
{
    public string name;
    public string itemindex;
    public int price;
    public int maxstrength;
    public int strength;
    public int def;

    public UserAmmor(string _name, string _idx, int _price, int _maxStrength, int _strength, int _def)
    {
        name = _name;
        itemindex = _idx;
        price = _price;
        maxstrength = _maxStrength;
        strength = _strength;
        def = _def;
    }
}

/// <summary>
/// Holds both weapons and armor, and type selects between the constants below.
/// </summary>
public class UserWeapon
{
    public const int TYPE_WEAPON = 0;
    public const int TYPE_AMMOR = 1;
    public const int TYPE_ALL = 2;
    public int type = UserWeapon.TYPE_WEAPON;
    public string name;
    public string itemindex;
    public int price;
    public int maxstrength;
    public int strength;
    public int atk;
    public int tableindex;

    /// <summary>
    /// sellCost is stored as price, maxUpgrade as maxstrength and curUpgrade as strength.
    /// </summary>
    public UserWeapon(string name_, string itemIndex, int sellCost,int maxUpgrade, int curUpgrade,int attack, int tableIndex_, int _type)
    {
        name = name_;
        itemindex = itemIndex;
        price = sellCost;
        maxstrength = maxUpgrade;
        strength = curUpgrade;
        atk = attack;
        tableindex = tableIndex_;
        type = _type;
    }
}
