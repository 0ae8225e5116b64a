/*
 * Holds the game's data tables and the player's save, and stays alive across scene loads as a
 * singleton that is created on first use. On Awake it parses three XML files from the documents
 * folder into the princess, daily reward and notice tables. Update then waits for a UICamera
 * object, calls setting() once to create or load Playerdata.dat, and sets the player's hit points
 * from the status table. setting() and writePlayerData() use the same JSON keys, so a save is read
 * back by the next load; writeFileData clears isset so that load runs again. Most other public
 * methods scan the serialized tables row by row, and the focus handler pauses the game or counts
 * an abandoned online match as a loss.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;

public class CGameSystemManager : MonoBehaviour {
	public QuestTableFile QuestFile;
	public PlayerStatusTableFile StatusFile;
	public WeaponTableFile WeaponFile;
	public StageShopTableFile ShopFile;
	public DefaultTableFile DefaultFile;
	public GachaTable GachaFile;
	public GachaTable Gacha_GoldFile;
	public GachaTable ArmorGachaFile;
	public GachaTable ArmorGachaGoldFile;
	/// <summary>
	/// Indexed by the level argument of getStageName, getStageState and getStageClearGold, so that
	/// argument must be less than the array's length or those calls throw.
	/// </summary>
	public StageTableFile[] StageFile;
	public TrainningTableFile TrainningFile;
	public MonsterTableFile MonsterFile;
	public StrengthTableFile StrengthFile;
	public HeroNoteTableFile HeroNoteFile;
	public QuestItemTextFile QuestItemFile;
	public TimeTableFile TimetableFile;
	public PrincessTableFile PrincesstableFile;
	public DailyRewardTableFile DailyRewardtableFile;
	public NoticeTableFile NoticeTableFile;
	public LeaderBoardTableFile LeaderBoardFile;
	public PrincessLeaderBoardTableFile PrincessLeaderBoardFile;
	public AmorTableFile amorTableFile;
	public PetTableFile petTableFile;
	public PotionTableFile PotionTableFile;
	public HeroNoteAchivement HeroNoteAchivement;
	public StageLevelTableFile StageLevelTableFile;
	public CWeaponFrame frame;
	
	public string nextscene = string.Empty;

	/// <summary>
	/// Backing field for Instance; OnDestroy resets it to null so the next access searches again.
	/// </summary>
	private static CGameSystemManager _instance;
	
	/// <summary>
	/// Lazy accessor: first it looks for any loaded CGameSystemManager, and only if none exists
	/// does it instantiate the System/GameSystemManager prefab from Resources and rename the copy.
	/// Later calls return the cached reference without searching.
	/// </summary>
	public static CGameSystemManager Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(CGameSystemManager)) as CGameSystemManager;
				if (_instance == null)
				{
					_instance = Instantiate(Resources.Load<GameObject>("System/GameSystemManager")).GetComponent<CGameSystemManager>(); 
					_instance.name = "GameSystemManager";
				}
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// False until setting() has run for the current scene; Update keeps checking it every frame,
	/// and writeFileData sets it back to false to make the player data load again.
	/// </summary>
	public bool isset = false;
	/// <summary>
	/// Written to the save under the "review" key and read back from it when the key is present.
	/// </summary>
	public bool isreview = false;

	public List<int> cleargold = new List<int>();

	public string addstatus = string.Empty;

	public List<string> JobList = new List<string>();
	public List<string> skillname = new List<string>();
	
	/// <summary>
	/// Holds the player's ispause value from before a focus loss, so that regaining focus restores
	/// it rather than always unpausing.
	/// </summary>
	private bool systempause = false;

	public GoogleAnalyticsV4 googleAnalytics;

	public int retrycount;

	/// <summary>
	/// Set to true whenever the matching XML table has been parsed again, and by setting() for the
	/// princess list; this class never sets them to false.
	/// </summary>
	public bool redataprincess = true;
	public bool redatadaily = true;
	public bool redatanotice = true;

	/// <summary>
	/// Mirrors the "whatchedIntro" PlayerPrefs key; Awake overwrites the initial true with the
	/// stored value.
	/// </summary>
	public bool whatchedIntro = true;
	private void Awake() {
		// Keeps this object when scenes change, so the loaded tables and the cached Instance
		// remain valid.
		DontDestroyOnLoad(gameObject);

		// Tables are parsed before anything else so that they are filled before Update first runs
		// setting().
		getData();

		whatchedIntro = GetWhatchedIntro();


		// Assumes googleAnalytics has been assigned on the prefab; Awake reaches these calls only
		// after getData has finished.
		googleAnalytics.LogScreen("Start");
		googleAnalytics.StartSession();
	}

	/// <summary>
	/// Stores 1 in PlayerPrefs so that later launches read true through GetWhatchedIntro.
	/// </summary>
	public void WhatchedIntro(){

		PlayerPrefs.SetInt("whatchedIntro", 1);

		whatchedIntro = true;
	}


	/// <summary>
	/// Any stored value other than 0 counts as watched; a missing key defaults to 0, so a fresh
	/// install gives false.
	/// </summary>
	private bool GetWhatchedIntro(){

		switch(PlayerPrefs.GetInt("whatchedIntro", 0)){
		case 0:
			return false;
		default: 
			return true;
		}


	}

	/// <summary>
	/// Clears the static reference only when this copy is the registered one, so destroying a stray
	/// duplicate does not drop the live singleton.
	/// </summary>
	private void OnDestroy() {
		if(_instance == this) {
			_instance = null;
		}
	}

	/// <summary>
	/// Loads the three downloadable XML tables, then sets the vibe and sound flags.
	/// </summary>
	public void getData() 
	{
		getDataFromPrincessFile("PrincessTable.xml");
		getDataFromDailyFile("DailyRewardTable.xml");
		getDataFromNoticeFile("NoticeTable.xml");

		// When no CUILoadingFromCDN object exists, both vibe and sound default to on.
		if(CUILoadingFromCDN.Instance != null) {
			CPlayerData.Instance.isVibe = CUILoadingFromCDN.Instance.vd.vibe;
			CPlayerData.Instance.isSound = CUILoadingFromCDN.Instance.vd.sound;
		}
		else{
			CPlayerData.Instance.isVibe = true;
			CPlayerData.Instance.isSound = true;
		}

	}

	/// <summary>
	/// Runs the save load at once, without the UICamera check that Update does and without setting
	/// isset.
	/// </summary>
	public void Ready()
	{
		setting();
	}

	/// <summary>
	/// Polls every frame: the first part runs the load once per reset of isset, and the second part
	/// handles the Escape key.
	/// </summary>
	private void Update() {
		if(!isset) {
			// Until the UI camera exists the whole method returns early, so Escape is ignored in
			// that window too.
			if (GameObject.Find("UICamera") == null)
				return;
			setting();
			isset = true;
			// Builds the status key from the body base name and the level padded to two digits;
			// for example level 7 gives the suffix "_07". That key is used to look up both current
			// and maximum hit points.
			string playerhitpoint = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx]+"_";
			playerhitpoint += CPlayerData.Instance.lv.ToString("D2");
			CPlayerData.Instance.playerHitPoint = getHitPoint(playerhitpoint);
			CPlayerData.Instance.playerMaxHitPoint = getHitPoint(playerhitpoint);
		}
		// Escape is handled only while no popup layer is registered in nowPopup, so an open popup
		// takes the key instead.
		if (Input.GetKeyDown(KeyCode.Escape) && Instance.nowPopup.Count <= 0) {
			// Scenes after build index 0 open an exit prompt; build index 0 opens the quit prompt
			// further down.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 0) {
				// In this one scene Escape plays the resource tab's toggle animation instead of
				// opening a prompt.
				if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Chapter0 Stage 1_1")) {
					GameObject.Find("UICamera/HUD/Canvas2/Resource_tap/Toggle").GetComponent<Animation>().Play();
				}
				else {
					// A scene name containing an underscore gets the in-game exit prompt; names
					// without one get the plain exit text.
					string[] stage = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Split('_');
					if(stage.Length > 1) {
						CPublicPopup.Instance.setExitIngame();
					}
					else {
						CPublicPopup.Instance.setExitText();
					}
					// If the option popup is showing, its close animation runs so that it does not
					// stay over the new prompt.
					if(GameObject.Find("UICamera/PopUpUI/OptionPopup").activeInHierarchy) {
						GameObject.Find("UICamera/PopUpUI/OptionPopup/Option/Button_Next").GetComponent<CCloseAnimation>().close();
					}
				}
			}
			else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0) {
				// The build index 0 scene shows the quit confirmation and closes the option popup
				// through its close button instead.
				CPublicPopup.Instance.setquite();
				if(GameObject.Find("UICamera/PopUpUI/OptionPopup").activeInHierarchy) {
					GameObject.Find("UICamera/PopUpUI/OptionPopup/Option/Button_Close/Button").GetComponent<CCloseAnimation>().close();
				}
			}
		}
	}
	/// <summary>
	/// Parses the princess XML into PrincesstableFile: each child of the root element becomes one
	/// row in document order, and the names of that child's elements choose the fields to fill.
	/// Element names not listed are ignored, and fields with no element keep their default values.
	/// </summary>
	public void getDataFromPrincessFile(string file) {
		// A missing file leaves the existing table and redataprincess unchanged; the file is then
		// read a second time for parsing.
		if(readStringFromFileAll(file) == null) {
			return;
		}
		string s = readStringFromFileAll(file);
		// The text is encoded back to UTF-8 bytes so that XmlReader can read it from a memory
		// stream.
		byte[] byteArray = Encoding.UTF8.GetBytes(s);
		MemoryStream stream = new MemoryStream(byteArray);
		
		XmlReader reader=  XmlReader.Create(stream);
		XmlDocument doc = new XmlDocument( );
		doc.Load(reader);
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList childNodes = root.ChildNodes;
		// The row array is replaced and sized to the number of root children, so row i always
		// matches child i.
		PrincesstableFile.Table.Rows = new PrincessContent[childNodes.Count];
		for(int i=0;i<childNodes.Count;i++)
		{
			
			XmlNodeList secondlist = childNodes[i].ChildNodes;
			for(int j=0; j<secondlist.Count;j++) {
				if(secondlist[j].Name.Equals("index")) {
					PrincesstableFile.Table.Rows[i].index = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("item")) {
					PrincesstableFile.Table.Rows[i].item = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("starttime")) {
					PrincesstableFile.Table.Rows[i].starttime = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ko")) {
					PrincesstableFile.Table.Rows[i].ko = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ja")) {
					PrincesstableFile.Table.Rows[i].ja = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("en")) {
					PrincesstableFile.Table.Rows[i].en = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ct")) {
					PrincesstableFile.Table.Rows[i].ct = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("cs")) {
					PrincesstableFile.Table.Rows[i].cs = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("fr")) {
					PrincesstableFile.Table.Rows[i].fr = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("de")) {
					PrincesstableFile.Table.Rows[i].de = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("es")) {
					PrincesstableFile.Table.Rows[i].es = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("hi")) {
					PrincesstableFile.Table.Rows[i].hi = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("id")) {
					PrincesstableFile.Table.Rows[i].id = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("it")) {
					PrincesstableFile.Table.Rows[i].it = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("pt")) {
					PrincesstableFile.Table.Rows[i].pt = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ru")) {
					PrincesstableFile.Table.Rows[i].ru = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("th")) {
					PrincesstableFile.Table.Rows[i].th = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("tr")) {
					PrincesstableFile.Table.Rows[i].tr = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("vi")) {
					PrincesstableFile.Table.Rows[i].vi = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("durationhour")) {
					// durationhour, type and value go through int.Parse, so a non-numeric or empty
					// element throws and stops the parse before the stream is closed or the flag
					// is set.
					PrincesstableFile.Table.Rows[i].durationhour = int.Parse(secondlist[j].InnerText);
				}
				else if(secondlist[j].Name.Equals("type")) {
					PrincesstableFile.Table.Rows[i].type = int.Parse(secondlist[j].InnerText);
				}
				else if(secondlist[j].Name.Equals("value")) {
					PrincesstableFile.Table.Rows[i].value = int.Parse (secondlist[j].InnerText);
				}
			}
		}
		
		stream.Close();
		
		// Set only after a complete parse.
		redataprincess = true;
	}

	/// <summary>
	/// Same parsing steps as getDataFromPrincessFile, but with no index field, filling
	/// DailyRewardtableFile and setting redatadaily.
	/// </summary>
	public void getDataFromDailyFile(string file) {
		if(readStringFromFileAll(file) == null) {
			return;
		}
		string s = readStringFromFileAll(file);
		byte[] byteArray = Encoding.UTF8.GetBytes(s);
		MemoryStream stream = new MemoryStream(byteArray);
		
		XmlReader reader=  XmlReader.Create(stream);
		XmlDocument doc = new XmlDocument( );
		doc.Load(reader);
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList childNodes = root.ChildNodes;
		DailyRewardtableFile.Table.Rows = new DailyRewardContent[childNodes.Count];
		for(int i=0;i<childNodes.Count;i++)
		{
			
			XmlNodeList secondlist = childNodes[i].ChildNodes;
			for(int j=0; j<secondlist.Count;j++) {
				if(secondlist[j].Name.Equals("item")) {
					DailyRewardtableFile.Table.Rows[i].item = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("starttime")) {
					DailyRewardtableFile.Table.Rows[i].starttime = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ko")) {
					DailyRewardtableFile.Table.Rows[i].ko = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ja")) {
					DailyRewardtableFile.Table.Rows[i].ja = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("en")) {
					DailyRewardtableFile.Table.Rows[i].en = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ct")) {
					DailyRewardtableFile.Table.Rows[i].ct = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("cs")) {
					DailyRewardtableFile.Table.Rows[i].cs = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("fr")) {
					DailyRewardtableFile.Table.Rows[i].fr = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("de")) {
					DailyRewardtableFile.Table.Rows[i].de = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("es")) {
					DailyRewardtableFile.Table.Rows[i].es = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("hi")) {
					DailyRewardtableFile.Table.Rows[i].hi = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("id")) {
					DailyRewardtableFile.Table.Rows[i].id = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("it")) {
					DailyRewardtableFile.Table.Rows[i].it = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("pt")) {
					DailyRewardtableFile.Table.Rows[i].pt = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ru")) {
					DailyRewardtableFile.Table.Rows[i].ru = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("th")) {
					DailyRewardtableFile.Table.Rows[i].th = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("tr")) {
					DailyRewardtableFile.Table.Rows[i].tr = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("vi")) {
					DailyRewardtableFile.Table.Rows[i].vi = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("durationhour")) {
					DailyRewardtableFile.Table.Rows[i].durationhour = int.Parse(secondlist[j].InnerText);
				}
				else if(secondlist[j].Name.Equals("type")) {
					DailyRewardtableFile.Table.Rows[i].type = int.Parse(secondlist[j].InnerText);
				}
				else if(secondlist[j].Name.Equals("value")) {
					DailyRewardtableFile.Table.Rows[i].value = int.Parse (secondlist[j].InnerText);
				}
			}
		}
		
		stream.Close();
		
		redatadaily = true;
	}
	/// <summary>
	/// Same parsing steps for notices: a date plus one text per language, all stored as strings, so
	/// no element can fail on parsing a number.
	/// </summary>
	public void getDataFromNoticeFile(string file) {
		if(readStringFromFileAll(file) == null) {
			return;
		}
		string s = readStringFromFileAll(file);
		byte[] byteArray = Encoding.UTF8.GetBytes(s);
		MemoryStream stream = new MemoryStream(byteArray);
		
		XmlReader reader=  XmlReader.Create(stream);
		XmlDocument doc = new XmlDocument( );
		doc.Load(reader);
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList childNodes = root.ChildNodes;
		NoticeTableFile.Table.Rows = new NoticeContent[childNodes.Count];
		for(int i=0;i<childNodes.Count;i++)
		{
			
			XmlNodeList secondlist = childNodes[i].ChildNodes;
			for(int j=0; j<secondlist.Count;j++) {
				if(secondlist[j].Name.Equals("date")) {
					NoticeTableFile.Table.Rows[i].date = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ko")) {
					NoticeTableFile.Table.Rows[i].ko = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ja")) {
					NoticeTableFile.Table.Rows[i].ja = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("en")) {
					NoticeTableFile.Table.Rows[i].en = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ct")) {
					NoticeTableFile.Table.Rows[i].ct = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("cs")) {
					NoticeTableFile.Table.Rows[i].cs = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("fr")) {
					NoticeTableFile.Table.Rows[i].fr = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("de")) {
					NoticeTableFile.Table.Rows[i].de = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("es")) {
					NoticeTableFile.Table.Rows[i].es = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("hi")) {
					NoticeTableFile.Table.Rows[i].hi = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("id")) {
					NoticeTableFile.Table.Rows[i].id = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("it")) {
					NoticeTableFile.Table.Rows[i].it = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("pt")) {
					NoticeTableFile.Table.Rows[i].pt = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("ru")) {
					NoticeTableFile.Table.Rows[i].ru = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("th")) {
					NoticeTableFile.Table.Rows[i].th = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("tr")) {
					NoticeTableFile.Table.Rows[i].tr = secondlist[j].InnerText;
				}
				else if(secondlist[j].Name.Equals("vi")) {
					NoticeTableFile.Table.Rows[i].vi = secondlist[j].InnerText;
				}
			}
		}
		
		stream.Close();
		
		redatanotice = true;
	}
	/// <summary>
	/// Coroutine that waits f seconds of scaled time and then calls setEquipmentA; while the focus
	/// handler has set timeScale to 0, the wait does not advance.
	/// </summary>
	public IEnumerator wait(float f) {
		yield return new WaitForSeconds(f);
		setEquipmentA();
	}

	public void setEquipmentA() {

	}


	/// <summary>
	/// Either creates a new save with default values or loads the saved player into CPlayerData and
	/// CPrefabManager, then rebuilds the player's body and weapon. Both paths need a GameObject
	/// named Player to exist.
	/// </summary>
	public void setting() {
		if(GameObject.Find("Player") == null) {
			return;
		}
		// Only the first line of the file is read, which is enough because writeStringToFile
		// writes the JSON as a single line; a missing file means a new player.
		if(readStringFromFile ("Playerdata.dat") == null) {
			// Starting gold, cleared chapter and stage, and tickets come from the first row of the
			// default table.
			CPlayerData.Instance.gold = DefaultFile.Table.Rows[0].Gold;
			CPrefabManager.Instance.BodyCode = Const.BASE_AMMOR;

			CPlayerData.Instance.clearchapter = DefaultFile.Table.Rows[0].ClearChapter;
			CPlayerData.Instance.clearstage = DefaultFile.Table.Rows[0].ClearStage;
			CPlayerData.Instance.ticektcount = DefaultFile.Table.Rows[0].ticket;
			CPlayerData.Instance.lv = 1;

			// The save item list starts with the base weapon and the base armor; only the armor is
			// also added to the live userweapons list here.
			ArrayList items = new ArrayList();

			ArrayList rescueprincess = new ArrayList();
			ArrayList arrFinishQuests = new ArrayList();
			ArrayList arrLaptime = new ArrayList();
			ArrayList arrAward = new ArrayList();
			ArrayList arrTribute = new ArrayList();

			// GetWeaponInfo logs an error and returns an empty WeaponContent if Const.BASE_WEAPON
			// is not in the weapon table, so the new item would then hold default values.
			WeaponContent w = Instance.GetWeaponInfo(Const.BASE_WEAPON);
			items.Add(new UserWeapon(w.name,w.strIndex,w.iSellCost,w.iMaxstength,0,w.iAtt
			                         ,CPrefabManager.Instance.WeaponCodeToIndex(w.strIndex),(int)WeaponType.Weapon));
			Debug.Log("idx ("+w.strIndex+"), name ("+w.name+")");



			AmorContent a = Instance.GetAmorInfo(CPrefabManager.Instance.BodyCode);
			UserWeapon uw = new UserWeapon(a.name,a.idx,a.price,a.maxStrength,0,a.def
			                               ,0,(int)WeaponType.Armor);
			items.Add(uw);
			CPrefabManager.Instance.userweapons.Add(uw);
			ArrayList myPets = new ArrayList();
			Debug.Log("idx ("+a.idx+"), name ("+a.name+")");
			Debug.Log("save count : "+items.Count);

			// The key names below must match the ones read in the else branch and written by
			// writePlayerData.
			string data = string.Empty;
			Dictionary<string, object> m = new Dictionary<string, object>();

			m.Add("strPlayerName",string.Empty);
			m.Add("strEquipWindex", Const.BASE_WEAPON);
			// The body index is stored as "base_weapon"; the loader splits it on the underscore,
			// so "1_0" gives body 1 and weapon 0.
			m.Add("iBodyIndex", "1_0");
			m.Add("strBodyCode", CPrefabManager.Instance.BodyCode);
			m.Add("iLevel", 1);
			m.Add("iGold", CPlayerData.Instance.gold);
			m.Add("iDia", CPlayerData.Instance.dia);
			m.Add("iClearChapter", DefaultFile.Table.Rows[0].ClearChapter);
			m.Add("iClearStage", DefaultFile.Table.Rows[0].ClearStage);
			m.Add("iTicket", CPlayerData.Instance.ticektcount);
			m.Add("iGacha", 0);
			m.Add("arrayItems",items);
			m.Add("equipPetCode",0);
			m.Add("potion",0);
			// Five potion slots are created: the first starts at 3 and the next four at 0.
			ArrayList arrPotion = new ArrayList();
			arrPotion.Add(3);
			for(int i=0; i<4; i++) {
				arrPotion.Add(0);
			}
			m.Add("potions",arrPotion);
			m.Add("myPets",myPets);
			m.Add("rescuePrincess",rescueprincess);
			m.Add("arrFinishQuests",arrFinishQuests);
			m.Add("arrLapTime",arrLaptime);
			m.Add("review",isreview);
			m.Add("package",false);
			m.Add("rewards", arrAward);
			// The tribute stamp is milliseconds since DateTime's year-one epoch: Ticks divided by
			// 10,000 ticks per millisecond.
			arrTribute.Add((DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString());
			m.Add("tribute", arrTribute);

			//이미사용한 쿠폰
			m.Add("usedcoupon", new ArrayList());

			m.Add("nomal", new ArrayList());
			m.Add("hard", new ArrayList());
			m.Add("wincount", 0);
			m.Add("losecount", 0);
			m.Add("install", new ArrayList());
			data = JsonParser.jsonWriter(m);

			writeStringToFile(data, "Playerdata.dat");
		}
		else {
			// Loading an existing save reads CUILoadingFromCDN.Instance without the null check
			// that getData makes.
			CPlayerData.Instance.isSound = CUILoadingFromCDN.Instance.vd.sound;
			CPlayerData.Instance.isVibe = CUILoadingFromCDN.Instance.vd.vibe;

			// Every (int) cast below unboxes a value from the parsed map, so it throws unless the
			// parser stored a boxed int for that key; keys read without ContainsKey must also be
			// present.
			Dictionary<string, object> p = JsonParser.jsonReader(readStringFromFile ("Playerdata.dat"));
			
			// A null item list or one whose ToString is "System.Object[]" is skipped, which leaves
			// userweapons as it was; the same test guards most of the list fields below.
			if(p["arrayItems"] != null && p["arrayItems"].ToString() != "System.Object[]"){
				CPrefabManager.Instance.userweapons.Clear();
				// The item array is written back to JSON and parsed again as an array of
				// dictionaries so that each item's fields can be read by key.
				string arrayItems = JsonParser.jsonWriter(p["arrayItems"]);
				Dictionary<string, object>[] savedItems = JsonParser.jsonArrayReader(arrayItems);
				for(int i =0 ;i < savedItems.Length;i++)
				{
					int  price = (int)savedItems[i]["price"];
					int atk       = (int)savedItems[i]["atk"];
					int maxstrength = (int)savedItems[i]["maxstrength"];
					int strength = (int)savedItems[i]["strength"];
					int tableidx = (int)savedItems[i]["tableindex"];
					
					WeaponType _type = (WeaponType)((int)savedItems[i]["type"]);
					
					string name = savedItems[i]["name"].ToString ();
					string idx    = savedItems[i]["itemindex"].ToString ();
					
					// For the equipped weapon's entry, the saved attack is written onto the
					// WeaponArea of the current default_weapone object, which is reassigned later
					// in this method.
					if(idx.Equals(p["strEquipWindex"])) {
						CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk = atk;
					}
					CPrefabManager.Instance.userweapons.Add(new UserWeapon(name,idx,price,maxstrength,strength,atk,tableidx,(int)_type));
				}
			}
			// Pets are always cleared and rebuilt from "myPets" with only the item code kept; this
			// key has no null or type check.
			CPrefabManager.Instance.userPets.Clear(); 
			string pets = JsonParser.jsonWriter(p["myPets"]);
			Dictionary<string, object>[] savedPets = JsonParser.jsonArrayReader(pets);
			for(int i = 0 ; i < savedPets.Length ; i ++ ) {
				PetData pd = new PetData();
				pd.itemCode = (int)savedPets[i]["itemCode"];
				CPrefabManager.Instance.userPets.Add(pd);
			}

			if(p.ContainsKey("potion")) {
				CPlayerData.Instance.equipmentpotion = (int)p["potion"];
			}

			// When present as a typed array, the saved potion counts replace the current list one
			// entry per slot.
			if(p.ContainsKey("potions") && p["potions"] != null && p["potions"].ToString() != "System.Object[]"){
				CPlayerData.Instance.potions.Clear();
				int[] potions = (int[])p["potions"];
				for (int i = 0; i < potions.Length; i++) {
					CPlayerData.Instance.potions.Add(potions[i]);
				}
			}

			CPrefabManager.Instance.equipPetCode = (int)p["equipPetCode"];

			if(p.ContainsKey("wincount")) {
				CPlayerData.Instance.wincount = (int)p["wincount"];
			}
			if(p.ContainsKey("losecount")) {
				CPlayerData.Instance.losecount = (int)p["losecount"];
			}

			// These keys are read without a ContainsKey check, so a save without them throws here.
			CPlayerData.Instance.playername = p["strPlayerName"].ToString();
			if(p.ContainsKey("iDia")) {
				CPlayerData.Instance.dia = (int)p["iDia"];
			}
			CPlayerData.Instance.gold = (int)p["iGold"];
			CPrefabManager.Instance.BodyCode = (string)p["strBodyCode"];
			CPlayerData.Instance.ticektcount = (int)p["iTicket"];
			CPlayerData.Instance.gachaticket = (int)p["iGacha"];
			CPlayerData.Instance.clearchapter = (int)p["iClearChapter"];
			CPlayerData.Instance.clearstage = (int)p["iClearStage"];
			CPlayerData.Instance.lv = (int)p["iLevel"];
			CPrefabManager.Instance.body_idx = p["iBodyIndex"].ToString();

			if(p.ContainsKey("review")) {
				isreview = (bool)p["review"];
			}
			if(p.ContainsKey("package")) {
				CPlayerData.Instance.ispackage = (bool)p["package"];
			}


			
			// The body index "b_w" is split on the underscore; int.Parse throws if either part is
			// missing or not a number.
			string[] anblock = p["iBodyIndex"].ToString().Split('_');
			int body_b_id = int.Parse (anblock[0]); 
			int body_w_id = int.Parse (anblock[1]);
			
			CPrefabManager.Instance.default_b_idx = body_b_id;
			// The saved weapon code is converted to an index, which picks the prefab that becomes
			// default_weapone.
			int n = CPrefabManager.Instance.WeaponCodeToIndex ((string)p["strEquipWindex"]);
			CPrefabManager.Instance.default_w_idx = n;
			CPrefabManager.Instance.default_weapone = CPrefabManager.Instance.weapone[n];
			
			Transform tempbody = CPrefabManager.Instance.body_contains.transform.FindChild(CPrefabManager.Instance.bodybaseidx[body_b_id]);
			
			// Keeps body_b_id+1 within bodybaseidx: with a count of 3 and body_b_id 2, the id
			// drops to 1 so that index 2 is used.
			if(CPrefabManager.Instance.bodybaseidx.Count <= body_b_id+1) {
				body_b_id--;
			}
			Transform bodyoffset = CPrefabManager.Instance.body_contains.transform.FindChild(CPrefabManager.Instance.bodybaseidx[body_b_id+1]);
			// Throws if the Player object has no CPlayerController, although the method's first
			// check only proves that the object exists.
			CPlayerController temppc = GameObject.Find("Player").GetComponent<CPlayerController>();
			temppc.clearsrs();

			// Attaches the unit, swaps in the saved body and weapon, announces the costume change,
			// then puts the unit in its idle state.
			GameUtil.AttachUnit(temppc.gameObject);
			GameUtil.ChangeBody(temppc.transform);
			GameUtil.ChangeWeapon(temppc);

			GameEvent.OnChangedCostume.Invoke();

			Unit unit = temppc.GetComponent<Unit>();
			unit.In_Idle();
			
			
			// Rescued princess ids replace the current list only when the save holds a string
			// array.
			if(p["rescuePrincess"] != null && p["rescuePrincess"].ToString() != "System.Object[]") {
				CPlayerData.Instance.princess.Clear();
				string[] princess = (string[])p["rescuePrincess"];
				for (int i = 0; i < princess.Length; i++) {
					CPlayerData.Instance.princess.Add(princess[i]);
				}
			}

			// Tells princess-related code that the princess data has been reloaded.
			redataprincess = true;
			
			if(p["arrFinishQuests"] != null && p["arrFinishQuests"].ToString() != "System.Object[]") {
				CPlayerData.Instance.finishquests.Clear();
				string[] tempstr = (string[])p["arrFinishQuests"];
				for (int i = 0; i < tempstr.Length; i++) {
					CPlayerData.Instance.finishquests.Add(tempstr[i]);
				}
				// Files written before lap times existed get one 0 per finished quest, so both
				// lists keep the same length. OnApplicationQuit relies on this when it removes a
				// quest's lap time.
				if(!p.ContainsKey("arrLapTime")) {
					for (int i = 0; i < tempstr.Length; i++) {
						CPlayerData.Instance.timerecord.Add(0);
					}
				}
			}

			// Saved lap times replace any zeros filled in above, so a file with both keys keeps
			// its own times.
			if(p.ContainsKey("arrLapTime") && p["arrLapTime"] != null && p["arrLapTime"].ToString() != "System.Object[]") {
				CPlayerData.Instance.timerecord.Clear();
				int[] tempnints = (int[])p["arrLapTime"];
				for (int i = 0; i < tempnints.Length; i++) {
					CPlayerData.Instance.timerecord.Add(tempnints[i]);
				}
			}

			// Reward flags, used coupons, installed packages and the normal and hard lists each
			// follow the same pattern: cleared and refilled only when the key holds a typed array.
			if(p.ContainsKey("rewards") && p["rewards"] != null && p["rewards"].ToString() != "System.Object[]") {
				CPlayerData.Instance.rewards.Clear();
				int[] tempnints = (int[])p["rewards"];
				for (int i = 0; i < tempnints.Length; i++) {
					CPlayerData.Instance.rewards.Add(tempnints[i]);
				}
			}

			if(p.ContainsKey("usedcoupon") && p["usedcoupon"] != null && p["usedcoupon"].ToString() != "System.Object[]") {
				CPlayerData.Instance.usedcoupon.Clear();
				string[] usedcoupon = (string[])p["usedcoupon"];
				for (int z = 0; z < usedcoupon.Length; z++) {
					CPlayerData.Instance.usedcoupon.Add(usedcoupon[z]);
				}
			}

			if(p.ContainsKey("install") && p["install"] != null && p["install"].ToString() != "System.Object[]") {
				AD_CPI_CDN.Instance.installedpackage.Clear();
				string[] install = (string[])p["install"];
				for (int i = 0; i < install.Length; i++) {
					AD_CPI_CDN.Instance.installedpackage.Add(install[i]);
				}
			}

			if(p.ContainsKey("nomal") && p["nomal"] != null && p["nomal"].ToString() != "System.Object[]") {
				CPlayerData.Instance.noaml.Clear();
				string[] normal = (string[])p["nomal"];
				for (int k = 0; k < normal.Length; k++) {
					CPlayerData.Instance.noaml.Add(normal[k]);
				}
			}

			if(p.ContainsKey("hard") && p["hard"] != null && p["hard"].ToString() != "System.Object[]") {
				CPlayerData.Instance.hard.Clear();
				string[] hard = (string[])p["hard"];
				for (int i = 0; i < hard.Length; i++) {
					CPlayerData.Instance.hard.Add(hard[i]);
				}
			}


			// Saves without a tribute key get one stamp for now added to the current list.
			if(!p.ContainsKey("tribute")) {
				CPlayerData.Instance.tribute.Add((DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString());
			}
			else if(p["tribute"] != null && p["tribute"].ToString() != "System.Object[]") {
				CPlayerData.Instance.tribute.Clear();
				string[] tribute = (string[])p["tribute"];

				// Only tribute[0] decides the day; later entries are copied without being checked. An
				// empty array here makes tribute[0] throw.
				long lt = long.Parse(tribute[0]);
				DateTime mDateTime = new DateTime(lt*TimeSpan.TicksPerMillisecond);

				// A stamp from today keeps the whole saved list; any other day resets the list to
				// one stamp for now. For example, a stamp from yesterday leaves a single new
				// entry.
				if(mDateTime.Year == DateTime.Now.Year 
				   && mDateTime.Month == DateTime.Now.Month
				   && mDateTime.Date == DateTime.Now.Date) {
					for (int i = 0; i < tribute.Length; i++) {
						CPlayerData.Instance.tribute.Add(tribute[i]);
					}	
				}
				else {
					CPlayerData.Instance.tribute.Add((DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString());
				}
				
			}

		}
		// Reached after either branch, and only when a Player object exists; input is not turned
		// on when the method returned early.
		Unit.unitControl = true;
	}



	/// <summary>
	/// Writes the whole player state as one JSON line. The key names must match the ones setting()
	/// reads. An empty tribute list gets today's stamp so the loader always has tribute[0].
	/// </summary>
	public void writePlayerData() {
		string data = string.Empty;
		Dictionary<string, object> m = new Dictionary<string, object>();
		m.Add("strPlayerName",CPlayerData.Instance.playername);
		// The weapon is saved by the GameObject's name, which setting() passes to
		// WeaponCodeToIndex, so the prefab name must equal its weapon code.
		m.Add("strEquipWindex", CPrefabManager.Instance.default_weapone.name);
		m.Add("iBodyIndex", CPrefabManager.Instance.body_idx);
		m.Add("iLevel", CPlayerData.Instance.lv);
		m.Add("iDia", CPlayerData.Instance.dia);

		m.Add("iGold", CPlayerData.Instance.gold);
		m.Add("strBodyCode", CPrefabManager.Instance.BodyCode);
		m.Add("iClearChapter", CPlayerData.Instance.clearchapter);
		m.Add("iClearStage", CPlayerData.Instance.clearstage);
		m.Add("iTicket", CPlayerData.Instance.ticektcount);
		m.Add("iGacha", CPlayerData.Instance.gachaticket);
		m.Add("arrayItems",CPrefabManager.Instance.userweapons);
		m.Add("myPets",CPrefabManager.Instance.userPets);
		m.Add("equipPetCode",CPrefabManager.Instance.equipPetCode);
		m.Add("potion",CPlayerData.Instance.equipmentpotion);
		m.Add("potions",CPlayerData.Instance.potions);
		m.Add("rescuePrincess",CPlayerData.Instance.princess);
		m.Add("arrFinishQuests",CPlayerData.Instance.finishquests);
		m.Add("arrLapTime",CPlayerData.Instance.timerecord);
		m.Add("review",isreview);
		m.Add("package",CPlayerData.Instance.ispackage);
		m.Add("rewards",CPlayerData.Instance.rewards);
		// Adding the stamp changes the live tribute list, not only the saved copy.
		if(CPlayerData.Instance.tribute.Count <= 0) {
			CPlayerData.Instance.tribute.Add((DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString());
		}
		m.Add("tribute", CPlayerData.Instance.tribute);

		//이미사용한 쿠폰
		m.Add("usedcoupon", CPlayerData.Instance.usedcoupon);

		m.Add("nomal", CPlayerData.Instance.noaml);
		m.Add("hard", CPlayerData.Instance.hard);
		m.Add("wincount", CPlayerData.Instance.wincount);
		m.Add("losecount", CPlayerData.Instance.losecount);
		// The install list is written only when that component exists; setting() checks
		// ContainsKey before reading it.
		if(AD_CPI_CDN.Instance) {
			m.Add("install", AD_CPI_CDN.Instance.installedpackage);
		}

		// The whole map is written as one JSON string, and writeStringToFile writes it as a single
		// line, replacing the previous file.
		data = JsonParser.jsonWriter(m);

		writeStringToFile(data, "Playerdata.dat");
	}
	
	/// <summary>
	/// Writes any named file, then clears isset so that the next Update, once UICamera exists, runs
	/// setting() and recomputes hit points.
	/// </summary>
	public void writeFileData(string file,string data) {
		writeStringToFile(data, file);
		isset = false;
	}
	
	
	/// <summary>
	/// On quit, the equipped weapon's attack goes back to its table value. If prevquest is in the
	/// finished list, it is removed together with its lap time, so a quest still in progress
	/// is not saved as finished.
	/// </summary>
	private void OnApplicationQuit()
	{
		// getWeaponAttack returns 0 when the object's name is not a weapon code, so the attack
		// would become 0.
		CPrefabManager.Instance.default_weapone.transform.FindChild("WeaponArea").GetComponent<CCheckWeapontoMob>().atk = getWeaponAttack( CPrefabManager.Instance.default_weapone.name );

		for(int i = 0 ; i < CPlayerData.Instance.finishquests.Count;i++) {
			if(CPlayerData.Instance.finishquests[i].Equals(CPlayerData.Instance.prevquest)) {
				CPlayerData.Instance.finishquests.Remove(CPlayerData.Instance.prevquest);
				CPlayerData.Instance.timerecord.RemoveAt(i);
				
			}
		}
		// prevquest is cleared whether or not a match was found.
		CPlayerData.Instance.prevquest = string.Empty;
		
	}
	
	#region unity 이벤트
	
	/// <summary>
	/// When focus is lost during a started online match, the match counts as a loss. The player is
	/// sent back to JoinRoom and the file is saved. The nextlevelprogress null check stops a second
	/// focus loss from loading the scene twice. While Connected the method returns before pausing;
	/// while Disconnected it returns only after a forfeited match.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus == false) {
			if(PhotonNetwork.connectionState == ConnectionState.Connected) {
				if(CNetWorkPlayerController.Instance != null 
				   && CNetWorkPlayerController.Instance.state == CNetWorkPlayerController.PlayerState.start
				   && CPlayerData.Instance.nextlevelprogress == null) {
					CPlayerData.Instance.losecount ++;
					CPlayerData.Instance.nextlevelprogress = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("JoinRoom");
					PhotonNetwork.LeaveRoom();
					PhotonNetwork.JoinLobby();
					GameObject.Find("UICamera").transform.FindChild("NextSeneLoading").gameObject.SetActive(true);
					CPlayerData.Instance.nextlevelprogress.allowSceneActivation = true;
					writePlayerData();
				}
				return;
			}
			else if(PhotonNetwork.connectionState == ConnectionState.Disconnected) {
				if(CNetWorkPlayerController.Instance != null 
				   && CNetWorkPlayerController.Instance.state == CNetWorkPlayerController.PlayerState.start
				   && CPlayerData.Instance.nextlevelprogress == null) {
					CPlayerData.Instance.losecount ++;
					CPlayerData.Instance.nextlevelprogress = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("JoinRoom");
					PhotonNetwork.LeaveRoom();
					PhotonNetwork.JoinLobby();
					GameObject.Find("UICamera").transform.FindChild("NextSeneLoading").gameObject.SetActive(true);
					CPlayerData.Instance.nextlevelprogress.allowSceneActivation = true;
					writePlayerData();
					return;
				}
			}
			// A time scale that is already 0 means the game is paused, so systempause is not
			// overwritten with the forced pause.
			if(Time.timeScale <= 0) {
				return;
			}
			Time.timeScale = 0f;
			// Records the player's own pause state before forcing ispause to true, so focus regain
			// can restore it.
			systempause = CPlayerData.Instance.ispause;
			CPlayerData.Instance.ispause = true;
			// Only stage scenes (build index above 0) log the focus-out event before hits are
			// sent.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 0) {
				googleAnalytics.LogEvent("Stage Focus Out", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "dummy", 3);
				googleAnalytics.DispatchHits();
			}
			googleAnalytics.DispatchHits();
		}
		else {
			// Resuming does nothing while the time scale is already at 1 or more, which keeps
			// systempause from being applied twice.
			if(Time.timeScale >= 1) {
				return;
			}
			CPlayerData.Instance.ispause = systempause;
			Time.timeScale = 1f;
		}
	}
	#endregion
	
	#region db제어	
	/// <summary>
	/// Row count of the hero note table.
	/// </summary>
	public int getHeroNoteLength() {
		return HeroNoteFile.Table.Rows.Length;
	}
	
	/// <summary>
	/// Returns seven achievement indexes for the chapter, compared as the text of c; when several
	/// rows match, the last one wins, and with no match all seven slots are null.
	/// </summary>
	public string[] getHeroNoteIndexs(int c) {
		string[] tempstr = new string[7];
		for(int i = 0 ; i < HeroNoteFile.Table.Rows.Length;i++) {
			if(HeroNoteFile.Table.Rows[i].strChapter == c.ToString()) {
				tempstr[0] = HeroNoteFile.Table.Rows[i].strIndex1;
				tempstr[1] = HeroNoteFile.Table.Rows[i].strIndex2;
				tempstr[2] = HeroNoteFile.Table.Rows[i].strIndex3;
				tempstr[3] = HeroNoteFile.Table.Rows[i].strIndex4;
				tempstr[4] = HeroNoteFile.Table.Rows[i].strIndex5;
				tempstr[5] = HeroNoteFile.Table.Rows[i].strIndex6;
				tempstr[6] = HeroNoteFile.Table.Rows[i].strIndex7;
			}
		}
		return tempstr;
	}
	
	/// <summary>
	/// Achievement index of the last row whose table index matches; empty string if there is none.
	/// </summary>
	public string getHeroNoteAchivementIndex(int table) {
		string index = string.Empty;
		for(int i = 0 ; i < HeroNoteAchivement.Table.Rows.Length;i++) {
			if(HeroNoteAchivement.Table.Rows[i].iTableIndex == table) {
				index = HeroNoteAchivement.Table.Rows[i].strAchiveIndex;
			}
		}
		return index;
	}
	
	/// <summary>
	/// Reward type and value below both use the last row whose chapter text equals c, with 0 or an
	/// empty string as the fallback.
	/// </summary>
	public int getHeroNoteRewardTye(int c) {
		int tempint = 0;
		for(int i = 0 ; i < HeroNoteFile.Table.Rows.Length;i++) {
			if(HeroNoteFile.Table.Rows[i].strChapter == c.ToString()) {
				tempint = HeroNoteFile.Table.Rows[i].iReward;
			}
		}
		return tempint;
	}
	public string getHeroNoteRewardValue(int c) {
		string tempstr = string.Empty;
		for(int i = 0 ; i < HeroNoteFile.Table.Rows.Length;i++) {
			if(HeroNoteFile.Table.Rows[i].strChapter == c.ToString()) {
				tempstr = HeroNoteFile.Table.Rows[i].strValue;
			}
		}
		return tempstr;
	}
	
	/// <summary>
	/// Item name and text both come from the last quest-item row with a matching index; an unknown
	/// index gives an empty string.
	/// </summary>
	public string getItemName(string idx) {
		string tempstr = string.Empty;
		for(int i = 0 ; i < QuestItemFile.Table.Rows.Length;i++) {
			if(QuestItemFile.Table.Rows[i].strIndex.Equals(idx)) {
				tempstr = QuestItemFile.Table.Rows[i].strName;
			}
		}
		return tempstr;
	}
	
	public string getItemText(string idx) {
		string tempstr = string.Empty;
		for(int i = 0 ; i < QuestItemFile.Table.Rows.Length;i++) {
			if(QuestItemFile.Table.Rows[i].strIndex.Equals(idx)) {
				tempstr = QuestItemFile.Table.Rows[i].strText;
			}
		}
		return tempstr;
	}
	
	/// <summary>
	/// Finds the row with iStrengthLevel equal to s+1 and scales a by its success factor; for
	/// example a=100 with a factor of 1.2 gives 120. If no row matches, the result is 0.
	/// </summary>
	public int getStrengthMinValue(int a , int s) {
		int tempint = 0;
		for(int i = 0 ; i < StrengthFile.Table.Rows.Length;i++) {
			if(StrengthFile.Table.Rows[i].iStrengthLevel-1 == s) {
				tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fSuccessIncreaseValue);
				break;
			}
		}
		return tempint;
	}

	/// <summary>
	/// Upgrade defense of the first armor row with this idx; 0 if there is none.
	/// </summary>
	public int getStrengthArmor(string idx) {
		int tempint = 0;
		for(int i = 0 ; i < amorTableFile.Table.Rows.Length;i++) {
			if(amorTableFile.Table.Rows[i].idx.Equals(idx)) {
				tempint =  amorTableFile.Table.Rows[i].updef;
				break;
			}
		}
		return tempint;
	}
	
	/// <summary>
	/// Same lookup as the minimum value but scales by the great increase factor.
	/// </summary>
	public int getStrengthMaxValue(int a , int s) {
		int tempint = 0;
		for(int i = 0 ; i < StrengthFile.Table.Rows.Length;i++) {
			if(StrengthFile.Table.Rows[i].iStrengthLevel-1 == s) {
				tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fGreateIncreaseValue);
				break;
			}
		}
		return tempint;
	}
	
	/// <summary>
	/// Draws r in [0,1] and uses the great factor when r is below the row's shop chance, otherwise
	/// the success factor. For example, a chance of 0.1 with a=100 and a great factor of 2.0
	/// returns 200 about one time in ten.
	/// </summary>
	public int getGreatShopStrength(int a , int s) {
		int tempint = 0;
		float r = UnityEngine.Random.Range(0f,1f);
		for(int i = 0 ; i < StrengthFile.Table.Rows.Length;i++) {
			if(StrengthFile.Table.Rows[i].iStrengthLevel-1 == s) {
				if(r < StrengthFile.Table.Rows[i].fShopGreatChance) {
					tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fGreateIncreaseValue);
				}
				else {
					tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fSuccessIncreaseValue);
				}
				break;
			}
		}
		return tempint;
	}
	
	/// <summary>
	/// Same roll as the shop version but uses the row's gacha chance.
	/// </summary>
	public int getGreatGachaStrength(int a , int s) {
		int tempint = 0;
		float r = UnityEngine.Random.Range(0f,1f);
		for(int i = 0 ; i < StrengthFile.Table.Rows.Length;i++) {
			if(StrengthFile.Table.Rows[i].iStrengthLevel-1 == s) {
				if(r < StrengthFile.Table.Rows[i].fGachaGreatChance) {
					tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fGreateIncreaseValue);
				}
				else {
					tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fSuccessIncreaseValue);
				}
				break;
			}
		}
		return tempint;
	}
	
	/// <summary>
	/// Same roll again with the row's training chance.
	/// </summary>
	public int getGreatTrainningStrength(int a , int s) {
		int tempint = 0;
		float r = UnityEngine.Random.Range(0f,1f);
		for(int i = 0 ; i < StrengthFile.Table.Rows.Length;i++) {
			if(StrengthFile.Table.Rows[i].iStrengthLevel-1 == s) {
				if(r < StrengthFile.Table.Rows[i].fTrainningGreatChance) {
					tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fGreateIncreaseValue);
				}
				else {
					tempint = (int)Mathf.Round(a*StrengthFile.Table.Rows[i].fSuccessIncreaseValue);
				}
				break;
			}
		}
		return tempint;
	}
	
	/// <summary>
	/// Returns three shop item indexes for the active scene. Rows whose chapter and stage are both
	/// set need clearstage and clearchapter each at least that value; a -1 in either makes the row
	/// apply always. Later matching rows overwrite earlier ones, and with no match all three slots
	/// are null.
	/// </summary>
	public string[] getShopIndex() {
		string[] ins = new string[3];
		for(int i = 0 ; i < ShopFile.Table.Rows.Length;i++) {
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(ShopFile.Table.Rows[i].strSceneName)) {
				if(ShopFile.Table.Rows[i].iClearChapter != -1 && ShopFile.Table.Rows[i].iClearStage != -1) {
					if(CPlayerData.Instance.clearstage >= ShopFile.Table.Rows[i].iClearStage
					   && CPlayerData.Instance.clearchapter >= ShopFile.Table.Rows[i].iClearChapter) {
						ins[0] = ShopFile.Table.Rows[i].strIndex1;
						ins[1] = ShopFile.Table.Rows[i].strIndex2;
						ins[2] = ShopFile.Table.Rows[i].strIndex3;
					}
					
				}
				else if(ShopFile.Table.Rows[i].iClearChapter == -1 || ShopFile.Table.Rows[i].iClearStage == -1){
					ins[0] = ShopFile.Table.Rows[i].strIndex1;
					ins[1] = ShopFile.Table.Rows[i].strIndex2;
					ins[2] = ShopFile.Table.Rows[i].strIndex3;
				}
			}
		}
		return ins;
	}
	
	/// <summary>
	/// Stage name, state and clear gold take the last row in StageFile[level] whose scene matches,
	/// falling back to an empty string or 0.
	/// </summary>
	public string getStageName(string scene , int level) {
		string temp = string.Empty;
		for(int i = 0 ; i < StageFile[level].Table.Rows.Length;i++) {
			if(StageFile[level].Table.Rows[i].Scene.Equals(scene)) {
				temp = StageFile[level].Table.Rows[i].StageName;
			}
		}
		return temp;
	}
	
	public int getStageState(string scene , int level) {
		int temp = 0;
		for(int i = 0 ; i < StageFile[level].Table.Rows.Length;i++) {
			if(StageFile[level].Table.Rows[i].Scene.Equals(scene)) {
				temp = StageFile[level].Table.Rows[i].StageState;
			}
		}
		return temp;
	}
	
	public int getStageClearGold(string scene , int level) {
		int temp = 0;
		for(int i = 0 ; i < StageFile[level].Table.Rows.Length;i++) {
			if(StageFile[level].Table.Rows[i].Scene.Equals(scene)) {
				temp = StageFile[level].Table.Rows[i].ClearGold;
			}
		}
		return temp;
	}
	
	/// <summary>
	/// The weapon getters return the value from the first row whose index matches, or 0 if none
	/// does.
	/// </summary>
	public int getWeaponPrice(string idx) {
		for(int i = 0 ; i < WeaponFile.Table.Rows.Length;i++) {
			if(WeaponFile.Table.Rows[i].strIndex.Equals(idx)) {
				return WeaponFile.Table.Rows[i].iGoldcost;
			}
		}
		return 0;
	}
	
	public int getWeaponStrength(string idx) {
		for(int i = 0 ; i < WeaponFile.Table.Rows.Length;i++) {
			if(WeaponFile.Table.Rows[i].strIndex.Equals(idx)) {
				return WeaponFile.Table.Rows[i].iMaxstength;
			}
		}
		return 0;
	}
	
	public int getWeaponGrade(string idx) {
		for(int i = 0 ; i < WeaponFile.Table.Rows.Length;i++) {
			if(WeaponFile.Table.Rows[i].strIndex.Equals(idx)) {
				return WeaponFile.Table.Rows[i].iGrade;
			}
		}
		return 0;
	}
	
	public int getWeaponAttack(string idx) {
		for(int i = 0 ; i < WeaponFile.Table.Rows.Length;i++) {
			if(WeaponFile.Table.Rows[i].strIndex.Equals(idx)) {
				return WeaponFile.Table.Rows[i].iAtt;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Parses the matching quest's Reward as a number, so a non-numeric reward throws; an unknown
	/// scene gives 0.
	/// </summary>
	public int getQuestCompleteGold(string idx) {
		for(int i = 0 ; i < QuestFile.Table.Rows.Length;i++) {
			if(QuestFile.Table.Rows[i].Scene.Equals(idx)) {
				return int.Parse (QuestFile.Table.Rows[i].Reward);
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The status-table getters find the first row with a matching index; they return 0 or an empty
	/// string when nothing matches.
	/// </summary>
	public int getUpgradeCost(string idx) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(idx)) {
				return StatusFile.Table.Rows[i].iUpgradegold;
			}
		}
		return 0;
	}
	
	public string GetLngCodeGradeName(string s) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(s)) {
				return StatusFile.Table.Rows[i].lngCodeJop;
			}
		}
		return string.Empty;
	}
	
	public string GetGradeMark(string s) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(s)) {
				return StatusFile.Table.Rows[i].mark;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Returns the mark of the row after the match, or the match's own mark when it is the last
	/// row; for example a match at row 2 of 5 returns row 3's mark.
	/// </summary>
	public string GetGradeMarkNext(string s) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(s)) {
				if(i < StatusFile.Table.Rows.Length-1)
					return StatusFile.Table.Rows[i+1].mark;
				return StatusFile.Table.Rows[i].mark;
			}
		}
		return string.Empty;
	}
	
	
	/// <summary>
	/// Used by Update with keys such as "&lt;body&gt;_07" to set both current and maximum hit
	/// points.
	/// </summary>
	public int getHitPoint(string idx) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(idx)) {
				return StatusFile.Table.Rows[i].iHp;
			}
		}
		return 0;
	}
	
	public int getAttack(string idx) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(idx)) {
				return StatusFile.Table.Rows[i].iAtt;
			}
		}
		return 0;
	}
	#endregion
	#region 파일 읽고 쓰기
	
	/// <summary>
	/// Leaderboard index of the last row whose princess index matches; empty string if there is
	/// none.
	/// </summary>
	public string getPrincessLeadeBoardIdx(string p) {
		string idx = string.Empty;
		for(int i = 0; i < PrincessLeaderBoardFile.Table.Rows.Length; i++) {
			if(PrincessLeaderBoardFile.Table.Rows[i].princessidx.Equals(p)) {
				idx = PrincessLeaderBoardFile.Table.Rows[i].leadeboardidx;
			}
		}
		return idx;
	}
	
	/// <summary>
	/// Price of the last potion row with this index, turned into text; empty string if no row
	/// matches.
	/// </summary>
	public string getPotionPrice(int idx) {
		string p = string.Empty;
		for(int i = 0; i < PotionTableFile.Table.Rows.Length; i++) {
			if(PotionTableFile.Table.Rows[i].index == idx) {
				p = PotionTableFile.Table.Rows[i].price.ToString();
			}
		}
		return p;
	}
	
	/// <summary>
	/// Restore amount of the last matching potion row; 0 if there is none.
	/// </summary>
	public int getPotionRestore(int idx) {
		int p = 0;
		for(int i = 0; i < PotionTableFile.Table.Rows.Length; i++) {
			if(PotionTableFile.Table.Rows[i].index == idx) {
				p = PotionTableFile.Table.Rows[i].restore;
			}
		}
		return p;
	}
	
	/// <summary>
	/// Unlike getQuestCompleteGold, this returns the raw reward text and null for an unknown scene.
	/// </summary>
	public string getReward(string idx) {
		for(int i = 0 ; i < QuestFile.Table.Rows.Length;i++) {
			if(QuestFile.Table.Rows[i].Scene.Equals(idx)) {
				return QuestFile.Table.Rows[i].Reward;
			}
		}
		return null;
	}
	
	public float getJump(string idx) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(idx)) {
				return StatusFile.Table.Rows[i].fJump;
			}
		}
		return 0f;
	}
	
	public float getSpeed(string idx) {
		for(int i = 0 ; i < StatusFile.Table.Rows.Length;i++) {
			if(StatusFile.Table.Rows[i].strIndex.Equals(idx)) {
				return StatusFile.Table.Rows[i].fSpeed;
			}
		}
		return 0f;
	}
	
	/// <summary>
	/// idx 1, 2 or 3 picks the time column of the last row for the scene; any other idx, or an
	/// unknown scene, returns 0.
	/// </summary>
	public int getTimeSheet(string s , int idx) {
		int temp = 0;
		for (int i = 0; i < TimetableFile.Table.Rows.Length; i++) {
			if (TimetableFile.Table.Rows[i].Scene.Equals(s)) {
				if(idx == 1) {
					temp = TimetableFile.Table.Rows[i].time1;
				}else if(idx == 2) {
					temp = TimetableFile.Table.Rows[i].time2;
				}else if(idx == 3) {
					temp = TimetableFile.Table.Rows[i].time3;
				}
			}
		}
		return temp;
	}
	
	/// <summary>
	/// Leaderboard index of the last row whose scene matches.
	/// </summary>
	public string getLeaderBoardIndex(string scene) {
		string idx = string.Empty;
		for (int i = 0; i < LeaderBoardFile.Table.Rows.Length; i++) {
			if (LeaderBoardFile.Table.Rows[i].scene.Equals(scene)) {
				idx = LeaderBoardFile.Table.Rows[i].index;
			}
		}
		return idx;
	}
	
	/// <summary>
	/// Matches against the active scene name up to its first underscore, so "Chapter1_2" is looked
	/// up as "Chapter1".
	/// </summary>
	public bool bgetMonsterQuest(string index) {
		string[] scenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Split('_');
		for(int i = 0; i < QuestFile.Table.Rows.Length; i++) {
			if(QuestFile.Table.Rows[i].Scene.Equals(scenes[0]) && QuestFile.Table.Rows[i].Value.Equals(index)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Each row covers a range [start, start+chance) that begins where the previous row's range
	/// ends. With chances 0.5, 0.3 and 0.2, f=0.6 falls in [0.5, 0.8) and picks the second row. An
	/// f at or above the total chance returns an empty string.
	/// </summary>
	public string getGachaItem(float f) {
		string index = string.Empty;
		float temp = 0f;
		for(int j = 0; j < GachaFile.Table.Rows.Length; j ++) {
			if(f >= temp && f < temp +GachaFile.Table.Rows[j].chance) {
				index = GachaFile.Table.Rows[j].Index;
			}
			temp += GachaFile.Table.Rows[j].chance;
		}
		
		return index;
	}
	
	/// <summary>
	/// Same cumulative pick over the gold gacha table.
	/// </summary>
	public string getGacha_GoldItem(float f) {
		string index = string.Empty;
		float temp = 0f;
		for(int j = 0; j < Gacha_GoldFile.Table.Rows.Length; j ++) {
			if(f >= temp && f < temp +Gacha_GoldFile.Table.Rows[j].chance) {
				index = Gacha_GoldFile.Table.Rows[j].Index;
			}
			temp += Gacha_GoldFile.Table.Rows[j].chance;
		}
		
		return index;
	}

	/// <summary>
	/// Same cumulative pick, but over the armor table's own chance column rather than the
	/// ArmorGacha tables.
	/// </summary>
	public string getGachaItemArmor(float f) {
		string index = string.Empty;
		float temp = 0f;
		for(int j = 0; j < amorTableFile.Table.Rows.Length; j ++) {
			if(f >= temp && f < temp + amorTableFile.Table.Rows[j].chance) {
				index = amorTableFile.Table.Rows[j].idx;
			}
			temp += amorTableFile.Table.Rows[j].chance;
		}
		return index;
	}

	/// <summary>
	/// Required count from the last quest row matching both scene and value; 0 if there is none.
	/// </summary>
	public int getMonsterQuest(string scene, string value) {
		int s = 0;
		for(int i = 0; i < QuestFile.Table.Rows.Length; i++) {
			if(QuestFile.Table.Rows[i].Scene.Equals(scene) && QuestFile.Table.Rows[i].Value.Equals(value)) {
				s = QuestFile.Table.Rows[i].Count;
			}
		}
		return s;
	}
	
	/// <summary>
	/// The four training getters fill six slots from the last row whose Index equals list; with no
	/// match they stay null or 0.
	/// </summary>
	public string[] getMobTrainning(int list) {
		string[] str = new string[6];
		for(int i = 0; i < TrainningFile.Table.Rows.Length; i++) {
			if(TrainningFile.Table.Rows[i].Index == list) {
				str[0] = TrainningFile.Table.Rows[i].strMob0;
				str[1] = TrainningFile.Table.Rows[i].strMob1;
				str[2] = TrainningFile.Table.Rows[i].strMob2;
				str[3] = TrainningFile.Table.Rows[i].strMob3;
				str[4] = TrainningFile.Table.Rows[i].strMob4;
				str[5] = TrainningFile.Table.Rows[i].strMob5;
			}
		}
		return str;
	}
	
	public int[] getMobTrainningHp(int list) {
		int[] hp = new int[6];
		for(int i = 0; i < TrainningFile.Table.Rows.Length; i++) {
			if(TrainningFile.Table.Rows[i].Index == list) {
				hp[0] = TrainningFile.Table.Rows[i].iHitpoint0;
				hp[1] = TrainningFile.Table.Rows[i].iHitpoint1;
				hp[2] = TrainningFile.Table.Rows[i].iHitpoint2;
				hp[3] = TrainningFile.Table.Rows[i].iHitpoint3;
				hp[4] = TrainningFile.Table.Rows[i].iHitpoint4;
				hp[5] = TrainningFile.Table.Rows[i].iHitpoint5;
			}
		}
		return hp;
	}
	
	public int[] getMobTrainningAtk(int list) {
		int[] atk = new int[6];
		for(int i = 0; i < TrainningFile.Table.Rows.Length; i++) {
			if(TrainningFile.Table.Rows[i].Index == list) {
				atk[0] = TrainningFile.Table.Rows[i].iHitAtk0;
				atk[1] = TrainningFile.Table.Rows[i].iHitAtk1;
				atk[2] = TrainningFile.Table.Rows[i].iHitAtk2;
				atk[3] = TrainningFile.Table.Rows[i].iHitAtk3;
				atk[4] = TrainningFile.Table.Rows[i].iHitAtk4;
				atk[5] = TrainningFile.Table.Rows[i].iHitAtk5;
			}
		}
		return atk;
	}
	
	public int[] getMobTrainningGold(int list) {
		int[] gold = new int[6];
		for(int i = 0; i < TrainningFile.Table.Rows.Length; i++) {
			if(TrainningFile.Table.Rows[i].Index == list) {
				gold[0] = TrainningFile.Table.Rows[i].iGold0;
				gold[1] = TrainningFile.Table.Rows[i].iGold1;
				gold[2] = TrainningFile.Table.Rows[i].iGold2;
				gold[3] = TrainningFile.Table.Rows[i].iGold3;
				gold[4] = TrainningFile.Table.Rows[i].iGold4;
				gold[5] = TrainningFile.Table.Rows[i].iGold5;
			}
		}
		return gold;
	}
	
	/// <summary>
	/// Returns max hit points, attack, resist and gold of the first matching monster, or null, so
	/// callers must check for null.
	/// </summary>
	public int[] getMobData(string index) {
		int[] data = new int[4];
		for(int i = 0; i < MonsterFile.Table.Rows.Length; i++) {
			if(MonsterFile.Table.Rows[i].strIndex == index) {
				data[0] = MonsterFile.Table.Rows[i].iMaxHitPoint;
				data[1] = MonsterFile.Table.Rows[i].iAttack;
				data[2] = MonsterFile.Table.Rows[i].iRegist;
				data[3] = MonsterFile.Table.Rows[i].iGold;
				return data;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Increase factors for HP, attack, resist and gold for the first row matching both index and
	/// level, or null if none does.
	/// </summary>
	public float[] getMobIncreaseData(string index, int level) {
		float[] increase = new float[4];
		for(int i = 0; i < StageLevelTableFile.Table.Rows.Length; i++) {
			if(StageLevelTableFile.Table.Rows[i].strIndex.Equals(index) && StageLevelTableFile.Table.Rows[i].iLevel == level) {
				increase[0] = StageLevelTableFile.Table.Rows[i].fIncreaseMaxHP;
				increase[1] = StageLevelTableFile.Table.Rows[i].fIncreaseAtk;
				increase[2] = StageLevelTableFile.Table.Rows[i].fIncreaseRegist;
				increase[3] = StageLevelTableFile.Table.Rows[i].fIncreaseGold;
				return increase;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Works out the save folder for each platform. On iOS it cuts the last five characters off
	/// dataPath, then everything from the last slash, and appends Documents. On Android it uses the
	/// parent of persistentDataPath; elsewhere, the parent of dataPath.
	/// </summary>
	private string pathForDocumentsFile(string fileName) {
		
		if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
			string path = UnityEngine.Application.dataPath.Substring(0, UnityEngine.Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(Path.Combine(path, "Documents"), fileName);
		}
		else if(UnityEngine.Application.platform == RuntimePlatform.Android) {
			string documentsDirectory = UnityEngine.Application.persistentDataPath;
			documentsDirectory = documentsDirectory.Substring(0, documentsDirectory.LastIndexOf('/'));
			return  Path.Combine(documentsDirectory, fileName);
		}
		else {
			string path = UnityEngine.Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, fileName);		
		}
		
	}
	
	/// <summary>
	/// Returns only the first line of the file, or null when it does not exist; setting() uses this
	/// for the single-line player save.
	/// </summary>
	public string readStringFromFile(string fileName) {
		
		string filePath = pathForDocumentsFile(fileName);	
		
		if (File.Exists(filePath)) {
			FileStream f = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			StreamReader r = new StreamReader(f);
			
			string data = null;
			
			data = r.ReadLine();
			r.Close();
			f.Close();
			
			return data;
		}
		return null;
		
	}
	
	/// <summary>
	/// Returns the whole file text, or null when it does not exist; the XML table loaders need
	/// every line.
	/// </summary>
	private string readStringFromFileAll(string fileName) {
		
		string filePath = pathForDocumentsFile(fileName);
		
		if (File.Exists(filePath)) {
			FileStream f = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			StreamReader r = new StreamReader(f);
			
			string data = null;
			
			data = r.ReadToEnd();
			r.Close();
			f.Close();
			
			return data;
		}
		return null;
		
	}
	
	/// <summary>
	/// FileMode.Create replaces any existing file, and WriteLine adds a newline after the text,
	/// which readStringFromFile stops at.
	/// </summary>
	private void writeStringToFile(string str, string fileName) {
		string filePath = pathForDocumentsFile(fileName);			
		FileStream f = new FileStream(filePath, FileMode.Create, FileAccess.Write);
		StreamWriter w = new StreamWriter(f);
		w.WriteLine(str);
		
		w.Close();
		f.Close();
	}
	#endregion
	
	/// <summary>
	/// Returns the first weapon row with this index; otherwise it logs an error and returns a
	/// default WeaponContent instead of null.
	/// </summary>
	public WeaponContent GetWeaponInfo(string idx) {
		for(int i = 0 ; i < WeaponFile.Table.Rows.Length;i++) {
			if(WeaponFile.Table.Rows[i].strIndex.Equals(idx)) {
				return WeaponFile.Table.Rows[i];
			}
		}
		Debug.LogError("err");
		return new WeaponContent();
	}
	/// <summary>
	/// Same lookup for armor; the error log includes the missing idx.
	/// </summary>
	public AmorContent GetAmorInfo(string idx) {
		for(int i = 0 ; i < amorTableFile.Table.Rows.Length;i++) {
			if(amorTableFile.Table.Rows[i].idx.Equals(idx)) {
				return amorTableFile.Table.Rows[i];
			}
		}
		Debug.LogError("err("+idx+")");
		return new AmorContent();
	}
	
	/// <summary>
	/// Open popup layers; Update ignores Escape unless this list is empty.
	/// </summary>
	public List<UIPopupLayer> nowPopup = new List<UIPopupLayer>();
	
	public float gamespeed = 1f;

	public float systemtime = 1f;


}
