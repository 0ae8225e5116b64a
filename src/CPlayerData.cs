/*
 * Holds the player's state for the whole run in one persistent object: Instance finds or creates
 * it, Awake keeps the first copy and discards later ones, and DontDestroyOnLoad carries it across
 * scene loads. Update keeps a millisecond lap timer per stage and ends a stun when its time runs
 * out; addDeBuff starts or lengthens that stun.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class CPlayerData : MonoBehaviour {

	private static CPlayerData _instance;

	public static CPlayerData Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(CPlayerData)) as CPlayerData;
				if(_instance == null) {
					_instance = new GameObject("PlayerData").AddComponent<CPlayerData>();
				}
			}
			return _instance;
		}
	}

	public bool ispause = false;
	public bool issturn = false;
	public bool isSound = true;
	public bool isVibe = true;
	public bool ispackage = false;
	public bool isMap = false;
	public bool isre = false;
	public bool isonplay = false;
	public bool istrainning = false;

	public int playerHitPoint = 0;
	public int playerMaxHitPoint = 0;
	public int playerPrevHitPoint = 0;
	public int gold = 0;
	public int prevgold = 0;
	public int addgold = 0;
	public int dia = 0;
	public int lv = 1;
	public int ticektcount = 0;
	public int gachaticket = 0;
	public int trainningcount = 0;
	public int wincount = 0;
	public int losecount = 0;
	public int clearchapter = 0;
	public int clearstage = 0;
	public int cchapter = 0;
	public int gamelevel = 0;
	public int equipmentpotion = -1;
	public int equipmentpotioncount = 0;
	public int addatkA = 0;
	public int addminA = 0;
	public int addmax = 0;

	public long laptime = 0;
	public long finishlaptime = 0;

	public AsyncOperation nextlevelprogress;

	public string playername = string.Empty;
	public string prevquest = string.Empty;
	public string questIndex = string.Empty;
	public string prevscene = string.Empty;

	public float pos_y = 0f;
	public Vector3 prevpos = Vector3.zero;

	/// <summary>
	/// Starts with 3 of the first potion and none of the other four.
	/// </summary>
	public List<int> potions = new List<int>(){3, 0, 0, 0, 0};
	public List<UserBuff> buff = new List<UserBuff>();
	public List<string> finishquests = new List<string>();
	public List<int> timerecord = new List<int>();
	public List<int> rewards = new List<int>();
	public List<string> princess = new List<string>();
	public List<string> usedcoupon = new List<string>();
	public List<string> noaml = new List<string>();
	public List<string> hard = new List<string>();
	public List<string> tribute = new List<string>();

	private float sturntime = 0f;
	private float lapremain = 0f;
	private string lapstage;

	void Awake() {
		if(_instance != null && _instance != this) {
			// Removes only the duplicate component; its GameObject stays.
			Destroy(this);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy() {
		if(_instance == this) {
			_instance = null;
		}
	}

	void Update() {
		// The stage key is the scene name before the first '_': "Chapter0 Stage 1_0" and "Chapter0
		// Stage 1_1" share "Chapter0 Stage 1", so the lap time runs on across them, while entering
		// TrainingRoom resets it. On the first frame lapstage is null, so the timer starts at
		// zero.
		string stage = SceneManager.GetActiveScene().name.Split('_')[0];
		if(!stage.Equals(lapstage)) {
			lapstage = stage;
			laptime = 0;
			lapremain = 0f;
		}
		if(!ispause) {
			// Whole milliseconds go to laptime and the fraction is carried: a 16.7 ms frame adds
			// 16 and keeps 0.7 for the next frame.
			lapremain += Time.deltaTime * 1000f;
			long ms = (long)lapremain;
			laptime += ms;
			lapremain -= ms;
		}

		if(sturntime > 0f) {
			sturntime -= Time.deltaTime;
			if(sturntime <= 0f) {
				sturntime = 0f;
				issturn = false;
			}
		}
	}

	public void vibe() {
		if(isVibe) {
			Handheld.Vibrate();
		}
	}

	public void addDeBuff(DeBuff debuff) {
		if(debuff.type == (int)DeBuff.Type.slowness) {
			issturn = true;
			// Max keeps the longer of the running and the new stun; other debuff types are
			// ignored.
			sturntime = Mathf.Max(sturntime, debuff.time);
		}
	}
}
