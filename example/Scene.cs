/*
 * Stands in for Unity scene and prefab files by building every object the game scripts look up, at
 * the exact child paths and with the components they fetch. Setup resets Host, lists the scenes in
 * build order, hands Build to Host as the per-scene builder and registers all prefabs once. Each
 * scene build then adds the cameras, the managers, the UI tree and, in playable stages, the
 * player. The node helpers only add what is missing, so a later step can reach an object an
 * earlier step made, and several lookups below depend on that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes' objects in code, as the scene files would in Unity, and registers the
/// prefabs that the game loads by path. Tests: Scene.Setup(); Host.LoadFirstScene(); Host.Frames(n).
/// </summary>
public static class Scene
{
	/// <summary>
	/// Setup copies this order into Host.Scenes: main2 comes first, the level CInGameButtons loads
	/// when its properties are empty and the one UICamera treats as level 0.
	/// </summary>
	public static readonly string[] BuildList = { "main2", "Chapter0 Stage 1_0", "Chapter0 Stage 1_1", "TrainingRoom", "JoinRoom", "PVP Stage 1" };

	/// <summary>
	/// Both arrays have four entries: the prefab manager gets one list from each, and
	/// PlayerController sizes its sound arrays by Bodies.Length.
	/// </summary>
	public static readonly string[] BodyBases = { "Novice", "Warrior", "Knight", "Champion" };
	public static readonly string[] Bodies = { "am_001", "am_011", "am_021", "am_031" };
	/// <summary>
	/// A weapon's position here is its grade in Weapon(): from index 2 on, it gets a second, buff
	/// skill, and an "ax" prefix makes it an axe.
	/// </summary>
	public static readonly string[] Weapons = { "sw_0001", "sw_0002", "sw_0003", "ax_0001", "sw_09011", "sw_19011" };
	/// <summary>
	/// Each name becomes an inactive Effect/&lt;name&gt; child with a CTimerEmit on every player;
	/// the buff bullet "AddAtk" that Weapon adds matches one of them.
	/// </summary>
	public static readonly string[] Buffs = { "AddAtk", "AntiRegiest", "AtkUp", "Defence", "FastSwim", "IceBreak", "LongBreath", "Shiled", "Unbeatable" };
	/// <summary>
	/// Every costume and both hero animation packs get all of these clips, and Idle, the first,
	/// becomes their default clip.
	/// </summary>
	public static readonly string[] ClipNames = { "Idle", "Run", "Walk", "Jump", "Attack", "Attack2", "Attack01", "Attack02", "UserSkill2", "Dash", "Hit", "Damage", "Dead", "Tombstone", "Swim", "Swim_Dead", "Swim_Tombstone", "Victory" };

	/// <summary>The content server folder (stubs/cdn, copied to the output as cdn/) as a file:// URL.</summary>
	public static string CdnUrl { get { return "file://" + Path.Combine(AppContext.BaseDirectory, "cdn") + "/"; } }

	/// <summary>Where the game keeps Playerdata.dat and the other files: the folder holding dataPath.</summary>
	public static string DocumentsPath(string file) {
		// Takes the parent folder of dataPath, so for "/a/b/Data" the file path is "/a/b/" plus
		// file. dataPath must contain '/', or LastIndexOf gives -1 and Substring throws.
		string path = Application.dataPath;
		return Path.Combine(path.Substring(0, path.LastIndexOf('/')), file);
	}

	public static void Setup() {
		Host.Reset();
		// Clearing before AddRange keeps the scene list from doubling when Setup runs again.
		Host.Scenes.Clear();
		Host.Scenes.AddRange(BuildList);
		// Build receives the scene's name and decides from it what the scene gets.
		Host.SceneBuilder = Build;
		// -100 is below the default order 0, so by Unity's ordering CGameSystemManager's callbacks
		// run before those of scripts left at the default.
		Host.ExecutionOrder[typeof(CGameSystemManager)] = -100;
		Prefabs();
	}

	/// <summary>The child at path under root, creating the missing parts, with the components it lacks.</summary>
	public static Transform Node(Transform root, string path, params Type[] components) {
		Transform t = root;
		// Walks the path one segment at a time: "Up/ME" finds or creates Up under root, then ME
		// under Up. New nodes are attached with SetParent(t, false), so they sit at their parent's
		// position rather than at the world origin.
		foreach (string part in path.Split('/')) {
			Transform c = t.FindChild(part);
			if (c == null) {
				c = new GameObject(part).transform;
				c.SetParent(t, false);
			}
			t = c;
		}
		GameObject go = t.gameObject;
		// A component is added only when its type is absent, so calling Node again with the same
		// path and types changes nothing.
		foreach (Type type in components)
			if (go.GetComponent(type) == null) go.AddComponent(type);
		return go.transform;
	}

	public static T Node<T>(Transform root, string path, params Type[] more) where T : Component {
		Transform t = Node(root, path, more);
		// The extra types are added first; T is then reused if already there, including when it
		// was one of them, and added otherwise.
		return t.GetComponent<T>() ?? t.gameObject.AddComponent<T>();
	}

	static void Off(Transform root, params string[] paths) {
		// Creates any missing part of each path before hiding it, so scripts that find these
		// objects by path get an existing, inactive object.
		foreach (string p in paths) Node(root, p).gameObject.SetActive(false);
	}

	/// <summary>Place-value children "1", "10", ... each holding digit children "0".."9" (gold and damage fonts).</summary>
	static void Digits(Transform fonts, int places, params Type[] placeComponents) {
		// i runs 1, 10, 100, ... for places steps: 5 places give "1" to "10000", 8 give "1" to
		// "10000000"; every place holds ten hidden digit children.
		for (int i = 1, n = 0; n < places; i *= 10, n++) {
			Transform place = Node(fonts, i.ToString(), placeComponents);
			for (int d = 0; d < 10; d++) Node(place, d.ToString()).gameObject.SetActive(false);
		}
	}

	static Animation Clips(GameObject go, params string[] names) {
		// Reuses an Animation already on the object; each name becomes a clip registered under
		// that same name.
		Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string n in names) a.AddClip(new AnimationClip(n, 1f), n);
		// The first name becomes the default clip; with no names the default is left as it was.
		if (names.Length > 0) a.clip = a.GetClip(names[0]);
		return a;
	}

	// ---------------------------------------------------------------- prefabs (Resources.Load paths)

	static void Prefabs() {
		// The three system managers are registered first so that Tables.Assign can fill all three
		// at the end of this block.
		GameObject gsmGo = Host.Prefab("System/GameSystemManager");
		GameObject tsmGo = Host.Prefab("System/TransLateSystemManager");
		GameObject cdnGo = Host.Prefab("System/LoadingFromCDN");
		CGameSystemManager gsm = gsmGo.AddComponent<CGameSystemManager>();
		gsm.googleAnalytics = gsmGo.AddComponent<GoogleAnalyticsV4>();
		// One job per body base, numbered from the list's count: starting from an empty list this
		// yields job_0001 through job_0004.
		foreach (string b in BodyBases) gsm.JobList.Add("job_000" + (gsm.JobList.Count + 1));
		// Every body base gets the same skill name.
		foreach (string b in BodyBases) gsm.skillname.Add("skill_0001");
		CTransLateSystemManager tsm = tsmGo.AddComponent<CTransLateSystemManager>();
		CUILoadingFromCDN cdn = cdnGo.AddComponent<CUILoadingFromCDN>();
		cdn.url = new string[] { CdnUrl };
		cdn._text = Node<Text>(cdnGo.transform, "Text");
		Tables.Assign(gsm, tsm, cdn);

		// The costumes are registered here, before the prefab manager below loads them back by the
		// same Costume/ paths.
		foreach (string code in Bodies) Body(code);
		List<GameObject> weapons = new List<GameObject>();
		foreach (string code in Weapons) weapons.Add(Weapon(code));
		// Both animation packs, Hero_Anim_Axe and Hero_Anim_Sword, carry the full clip list.
		foreach (string w in new[] { "Axe", "Sword" }) Clips(Host.Prefab("Hero/AnimationPack/Hero_Anim_" + w), ClipNames);
		Host.Prefab("Effect/damaged_01").AddComponent<ParticleSystem>();
		foreach (int pet in new[] { 1001, 1002, 1003 }) Host.Prefab(Const.PATH_PET + pet);

		GameObject pmGo = Host.Prefab("System/PrefabManager");
		CPrefabManager pm = pmGo.AddComponent<CPrefabManager>();
		// A new list copied from BodyBases, so changes to the manager's list leave the static
		// array as it is.
		pm.bodybaseidx = new List<string>(BodyBases);
		pm.body_contains = new GameObject("Bodies");
		pm.body_contains.transform.SetParent(pmGo.transform, false);
		// One empty child per body base under Bodies, named after it.
		foreach (string b in BodyBases) Node(pm.body_contains.transform, b);
		// weapone and weapone_ui hold the same list object, and default_weapone is its first
		// entry, sw_0001.
		pm.weapone = weapons;
		pm.weapone_ui = weapons;
		pm.default_weapone = weapons[0];
		pm.body = new List<GameObject>();
		foreach (string code in Bodies) pm.body.Add(Resources.Load<GameObject>("Costume/" + code));
		// Each icon list follows the order of its name array, so entry i matches BodyBases[i] or
		// Weapons[i]; Resources.Load gives null for a path with no sprite, which leaves a null
		// entry.
		pm.playericon = Sprites("Icon/player_", BodyBases);
		pm.playeruiicon = Sprites("Icon/playerui_", BodyBases);
		pm.jobicon = Sprites("Icon/job_", BodyBases);
		pm.weaponicon = Sprites("Icon/", Weapons);

		// Both network player prefabs are built identically.
		foreach (string player in new[] { "Player", "Player2" }) NetworkPlayer(player);
	}

	static List<Sprite> Sprites(string prefix, string[] names) {
		List<Sprite> r = new List<Sprite>();
		foreach (string n in names) r.Add(Resources.Load<Sprite>(prefix + n));
		return r;
	}

	/// <summary>Costume/code: the body model, with its clips, the animation-event relay, the trail anchor and the hand bone.</summary>
	static GameObject Body(string code) {
		GameObject go = Host.Prefab("Costume/" + code);
		Clips(go, ClipNames);
		go.AddComponent<UnitAnimEvent>();
		Node(go.transform, "TrailShot");
		// The hand bone is three nested nodes, Bip, Hand and Weapon.
		Node(go.transform, "Bip/Hand/Weapon");
		Node(go.transform, "Mesh", typeof(MeshRenderer));
		return go;
	}

	/// <summary>Weapon/code: the sword or axe with its hit area, skill bullets and effect points.</summary>
	static GameObject Weapon(string code) {
		GameObject go = Host.Prefab("Weapon/" + code);
		CPrebfSettingData data = go.AddComponent<CPrebfSettingData>();
		// Both itemname and index are set to the weapon code, and price to "0".
		data.itemname = code;
		data.price = "0";
		data.index = code;
		// Only codes starting with "ax", here ax_0001, give an axe model; all others give a sword.
		Node<WeaponKit>(go.transform, "Model").weaponType = code.StartsWith("ax") ? WeaponType.Axe : WeaponType.Sword;
		// This trigger's CCheckWeapontoMob gets the skill list below and starts inactive;
		// CPlayer_Training turns it on for each swing.
		Transform areaT = Node(go.transform, "WeaponArea", typeof(BoxCollider));
		areaT.GetComponent<BoxCollider>().isTrigger = true;
		CCheckWeapontoMob area = areaT.gameObject.AddComponent<CCheckWeapontoMob>();
		areaT.gameObject.SetActive(false);
		// A second hidden trigger under "Iamge" has its own CCheckWeapontoMob, without skills.
		Transform image = Node(go.transform, "Iamge/WeaponArea", typeof(BoxCollider));
		image.gameObject.AddComponent<CCheckWeapontoMob>();
		image.gameObject.SetActive(false);
		// Point is where CPlayer_Training spawns skill bullets, reached from WeaponArea through
		// their shared parent.
		Node(go.transform, "Point");
		Node(go.transform, "Point_L");
		Off(go.transform, "Effect");
		// Skill bullets: every weapon has a bullet skill; the better ones a buff as second skill,
		// named after the buff it casts (the player's Effect child and CPlayerData.buff).
		int grade = Array.IndexOf(Weapons, code);
		List<GameObject> bullets = new List<GameObject>();
		bullets.Add(Bullet(go.transform, "Bullet", CPlayerSkillBullet.SkillType.Bullet, "skill_0001", "skilltext_0001"));
		if (grade >= 2) bullets.Add(Bullet(go.transform, "AddAtk", CPlayerSkillBullet.SkillType.Buff, "skill_0002", "skilltext_0002"));
		// Index 0 of skillbullet is always the bullet skill, the one CPlayer_Training fires.
		area.skillbullet = bullets.ToArray();
		// Each weapon has its own skill effect asset, with a CCheckWeapontoMob on a child deep
		// inside it.
		area.skilleffect = Asset("SkillEffect_" + code);
		Node(area.skilleffect.transform, "spark 08s/effect", typeof(CCheckWeapontoMob));
		return go;
	}

	static GameObject Bullet(Transform weapon, string name, CPlayerSkillBullet.SkillType type, string skill, string text) {
		// Each skill lives under Skills/<name> with a Rigidbody and a BoxCollider.
		Transform t = Node(weapon, "Skills/" + name, typeof(Rigidbody), typeof(BoxCollider));
		CPlayerSkillBullet b = t.gameObject.AddComponent<CPlayerSkillBullet>();
		b.Type = type;
		// Every skill gets a 5-second cooldown and range 5; its icon is loaded by skill name, e.g.
		// Icon/skill_0002.
		b.cooltime = 5f;
		b.range = 5f;
		b.skillname = skill;
		b.skilltext = text;
		b._skillIcon = Resources.Load<Sprite>("Icon/" + skill);
		Node(t, "Coll");
		// The template stays inactive; a copy is activated when it is fired, as in
		// CPlayer_Training.SkillAttack.
		t.gameObject.SetActive(false);
		return t.gameObject;
	}

	/// <summary>NetWork/name: the player prefab PUN instantiates in a match.</summary>
	static void NetworkPlayer(string name) {
		GameObject go = Host.Prefab("NetWork/" + name);
		// The view and parts are in place before the two controllers are added, so the children
		// the controllers look up already exist.
		go.AddComponent<PhotonView>();
		PlayerParts(go);
		go.AddComponent<CPlayer_Other>();
		go.AddComponent<CNetWorkPlayerController>();
	}

	/// <summary>What the hero object carries besides its controller: physics, sounds and the children the controller looks up.</summary>
	public static void PlayerParts(GameObject go) {
		// The root is tagged Player and the trigger collider PlayerTrigger.
		go.tag = "Player";
		go.AddComponent<Rigidbody>();
		go.AddComponent<CapsuleCollider>();
		Transform trigger = Node(go.transform, "Trigger", typeof(BoxCollider));
		trigger.tag = "PlayerTrigger";
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		// Like Off, this creates the node if missing and then hides it.
		Node(go.transform, "Up/ME").gameObject.SetActive(false);
		Off(go.transform, "Up/Flag");
		Node(go.transform, "FootStep", typeof(AudioSource)).gameObject.SetActive(false);
		Node(go.transform, "Jump");
		Node(go.transform, "bottom");
		Node(go.transform, "Shadow");
		// Skill is hidden and then given its one clip; the second Node call finds the same object.
		Off(go.transform, "Effect/Effect1", "Effect/Shiled", "Skill");
		Clips(Node(go.transform, "Skill").gameObject, "Skill");
		foreach (string b in Buffs) {
			Transform t = Node(go.transform, "Effect/" + b, typeof(CTimerEmit));
			t.gameObject.SetActive(false);
		}
	}

	static void PlayerController(CPlayerController pc, Transform ui) {
		// Loads one clip per body, e.g. "Sound/attack0" to "Sound/attack3" for the four Bodies; an
		// entry is null where no clip exists.
		AudioClip[] Sounds(string kind) {
			AudioClip[] r = new AudioClip[Bodies.Length];
			for (int i = 0; i < r.Length; i++) r[i] = Resources.Load<AudioClip>("Sound/" + kind + i);
			return r;
		}
		pc.attackAudioClips = Sounds("attack");
		pc.hitAudioClips = Sounds("hit");
		pc.jumpAudioClips = Sounds("jump");
		// One AudioSource per sound kind, so one kind does not cut off another.
		pc.attackaudio = pc.gameObject.AddComponent<AudioSource>();
		pc.hitudio = pc.gameObject.AddComponent<AudioSource>();
		pc.jumpaudio = pc.gameObject.AddComponent<AudioSource>();
		// Shadow already exists because Build runs PlayerParts before this.
		pc._shadow = pc.transform.FindChild("Shadow");
		// Each font is its own asset with five digit places.
		pc.damagefonts = Fonts("DamageFonts");
		pc.shiledefonts = Fonts("ShieldFonts");
		pc.restorefonts = Fonts("RestoreFonts");
		pc.breatheffect = Node<EllipsoidParticleEmitter>(pc.transform, "Breath");
		// The breath bar sits under the joystick canvas and is created there if missing.
		if (ui != null) pc.breath = Node<Image>(ui, "HUD/Joystick/Canvas/Breath/Bar").gameObject;
	}

	static GameObject Fonts(string name) {
		GameObject go = Asset(name);
		Digits(go.transform, 5);
		return go;
	}

	/// <summary>A prefab that an inspector field refers to (not loaded by path).</summary>
	static GameObject Asset(string name) { return Host.Prefab("Assets/" + name); }

	// ---------------------------------------------------------------- scenes

	static void Build(string name) {
		// Every scene gets the same main camera, with its fade clips and a hidden Canvas/Lock.
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 2f, -10f);
		cam.AddComponent<Camera>();
		Clips(cam, "FadeIn", "FadeOut", "MaskFadeIn", "MaskFadeOut");
		Off(cam.transform, "Canvas/Lock");

		// The UI camera is built before the early return below, so menus and rooms get the HUD and
		// popups too.
		Transform ui = UICamera(name);
		new GameObject("PlayerPoint");
		new GameObject("AndroidManager", typeof(AndroidManager));
		new GameObject("AD_CPI_CDN", typeof(AD_CPI_CDN));
		new GameObject("GameSystem", typeof(GameSystem));

		// Only main2 and the Chapter stages get a local player; TrainingRoom, JoinRoom and PVP
		// Stage 1 stop here.
		if (!name.Equals("main2") && !name.StartsWith("Chapter")) return;
		GameObject player = new GameObject("Player");
		// PlayerParts runs before the controller is added, so the children the controller setup
		// uses, such as Shadow, exist.
		PlayerParts(player);
		CPlayerController pc = player.AddComponent<CPlayerController>();
		PlayerController(pc, ui);
		// CheckWater is added only to this local player, not to the network prefabs.
		Node(player.transform, "CheckWater", typeof(BoxCollider), typeof(CCheckWater));
		CPlayerCamera pcam = cam.AddComponent<CPlayerCamera>();
		Node(cam.transform, "GoldSound", typeof(AudioSource));
		// The Gold Toggle exists because UICamera built it for the playergold label; CUIController
		// gets the same object.
		pcam.toggle = ui.FindChild("HUD/Canvas2/Resource_tap/Gold/Toggle") as RectTransform;
	}

	/// <summary>The HUD and popups. Paths are the ones the scripts look up from UICamera.</summary>
	static readonly (string path, Type[] components)[] UiNodes = {
		("HUD/Joystick/Base/Addtive", new[] { typeof(Image) }),
		("HUD/Joystick/Canvas/Hpbar/HP_Bar", new[] { typeof(Image) }),
		("HUD/Joystick/Canvas/Hpbar/HP_Bar_Back", new[] { typeof(Image) }),
		("HUD/Joystick/Canvas/Hpbar/Shiled_Bar", new[] { typeof(Image) }),
		("HUD/Joystick/Canvas/Image/Buff/Shadow", new[] { typeof(Image), typeof(CUITimerFillAmount) }),
		("HUD/Joystick/Canvas/Quest_Tap", new[] { typeof(Animation) }),
		("HUD/Canvas2/Hpbar (1)/HP_Bar_Special", new[] { typeof(Image) }),
		("HUD/Canvas2/Resource_tap/Toggle", new[] { typeof(Animation) }),
		("HUD/Canvas2/Resource_tap/Complete", new[] { typeof(Animation) }),
		("HUD/Canvas2/Resource_tap/Option/Button", new[] { typeof(Button) }),
		("HUD/Canvas2/Resource_tap/SkillToggle/Text", new[] { typeof(Text) }),
		("HUD/Buttons/ReGame", new[] { typeof(CInGameButtons) }),
		("HUD/Toggle/Toggle_Save", new[] { typeof(Animation) }),
		("PopUpUI/OptionPopup/Option/Sound/On", null),
		("PopUpUI/OptionPopup/Option/Sound/Off", null),
		("PopUpUI/OptionPopup/Option/Vibe/On", null),
		("PopUpUI/OptionPopup/Option/Vibe/Off", null),
		("PopUpUI/OptionPopup/Option/Button_Close/Button", new[] { typeof(CCloseAnimation), typeof(Animation) }),
		("PopUpUI/OptionPopup/Option/Button_Next", new[] { typeof(CCloseAnimation), typeof(Animation) }),
		("PopUpUI/Public_Popup/Label/Text", new[] { typeof(Text) }),
		("PopUpUI/Public_Popup/Label/Strength", new[] { typeof(Text) }),
		("PopUpUI/Public_Popup/Frame/OneButton", null),
		("PopUpUI/Public_Popup/Frame/TwoButton", null),
		("PopUpUI/Public_Popup/OneButton", null),
		("PopUpUI/Public_Popup/TwoButton", null),
		("Sound/CloseSound", new[] { typeof(AudioSource) }),
		("Sound/Accept", new[] { typeof(AudioSource) }),
		("Sound/Cancel", new[] { typeof(AudioSource) }),
		("Sound/Open", new[] { typeof(AudioSource) }),
		("Sound/TapSound", new[] { typeof(AudioSource) }),
		("AmbientSound/Forest", new[] { typeof(AudioSource) }),
	};

	/// <summary>Labels bound to game values by CGetDataFromTable.prompt.</summary>
	static readonly (string path, string prompt, Type component)[] UiLabels = {
		("HUD/Canvas2/Resource_tap/Level", "level", typeof(Text)),
		("HUD/Canvas2/Resource_tap/Hitpoint", "Hitpoint", typeof(Text)),
		("HUD/Canvas2/Resource_tap/MaxHitpoint", "MaxHitpoint", typeof(Text)),
		("HUD/Canvas2/Resource_tap/Ticket", "TicketCount", typeof(Text)),
		("HUD/Canvas2/Resource_tap/Dia", "Dia", typeof(Text)),
		("HUD/Canvas2/Resource_tap/Language", "langauge", typeof(Text)),
		("HUD/Canvas2/Resource_tap/JobIcon", "jobicon", typeof(Image)),
		("HUD/Canvas2/Resource_tap/PlayerIcon", "playericon", typeof(Image)),
		("HUD/Canvas2/Resource_tap/WeaponIcon", "weaponicon", typeof(Image)),
		("HUD/Canvas2/Resource_tap/Gold", "playergold", null),
	};

	/// <summary>HUD buttons, hit by a ray from the UI camera: (name, dir, script, local x, y).</summary>
	static readonly (string name, string dir, Type script, float x, float y)[] UiButtons = {
		("Left", "Left", typeof(CButtonGetEvent), -7f, -3.5f),
		("Right", "Right", typeof(CButtonGetEvent), -5f, -3.5f),
		("Attack", "Attack", typeof(CButtonGetEventRight), 7f, -3.5f),
		("Jump", "Jump", typeof(CButtonGetEventRight), 5f, -3.5f),
		("Skill", "Skill", typeof(CButtonGetEventRight), 7f, -1.5f),
		("Skill2", "Skill2", typeof(CButtonGetEventRight), 5f, -1.5f),
	};

	/// <summary>The UI camera sits far from the stage so that its rays only meet the HUD.</summary>
	public static readonly Vector3 UiOrigin = new Vector3(10000f, 0f, -10f);

	/// <summary>The screen point of a UI object (for Host.MouseDown and touches).</summary>
	public static Vector3 ScreenOf(string uiPath) {
		// Needs a scene built with a UICamera; uiPath is relative to it, as in
		// "HUD/Joystick/Canvas/Jump".
		GameObject ui = GameObject.Find("UICamera");
		return ui.GetComponent<Camera>().WorldToScreenPoint(ui.transform.FindChild(uiPath).position);
	}

	static Transform UICamera(string scene) {
		GameObject go = new GameObject("UICamera", typeof(Camera), typeof(AudioSource));
		Transform ui = go.transform;
		ui.position = UiOrigin;
		Clips(go, "strength");
		// A null component list becomes no types.
		foreach (var n in UiNodes) Node(ui, n.path, n.components ?? Type.EmptyTypes);
		foreach (var l in UiLabels) {
			// A null component means the node gets none, as for Gold.
			Transform t = Node(ui, l.path, l.component == null ? Type.EmptyTypes : new[] { l.component });
			// Gold has no text: it shows its value through eight digit places, each with Animation
			// and CCountingAnimation, plus a sound, its toggle and two toggle clips.
			if (l.prompt == "playergold") {
				Digits(Node(t, "Fonts"), 8, typeof(Animation), typeof(CCountingAnimation));
				Node(t, "Sound", typeof(AudioSource));
				Node(t, "Toggle", typeof(RectTransform));
				Clips(t.gameObject, "Toggle_On", "Toggle_Off");
			}
			// Every label, Gold included, gets a CGetDataFromTable bound to its prompt.
			t.gameObject.AddComponent<CGetDataFromTable>().prompt = l.prompt;
		}
		// StageName is built only in the Chapter scenes.
		if (scene.StartsWith("Chapter")) Node(ui, "HUD/Canvas2/StageName", typeof(Text));
		// The joystick is in the scenes whose player controller looks it up.
		if (scene.Equals("main2") || scene.StartsWith("Chapter") || scene.StartsWith("PVP")) foreach (var b in UiButtons) {
			Transform t = Node(ui, "HUD/Joystick/Canvas/" + b.name, typeof(Image), typeof(BoxCollider));
			// Buttons sit 10 units in front of the UI camera along z: Left lands at world (9993,
			// -3.5, 0), Jump at (10005, -3.5, 0).
			t.position = ui.position + new Vector3(b.x, b.y, 10f);
			t.localScale = new Vector3(1.5f, 1.5f, 1f);
			// Attack, Jump, Skill and Skill2 get image, shadow and sound children; Left and Right
			// get only their script.
			if (b.script == typeof(CButtonGetEventRight)) {
				Node(t, "Image", typeof(Image));
				Node(t, "Shadow", typeof(Image));
				Node(t, "Sound", typeof(AudioSource));
				t.gameObject.AddComponent<CButtonGetEventRight>().dir = b.dir;
			}
			else t.gameObject.AddComponent<CButtonGetEvent>().dir = b.dir;
		}
		// SkillToggle exists because the UiNodes loop created SkillToggle/Text above; this lookup
		// must stay after that loop.
		Clips(ui.FindChild("HUD/Canvas2/Resource_tap/SkillToggle").gameObject, "Toggle_On");

		Transform pub = Node(ui, "PopUpUI/Public_Popup");
		Clips(pub.gameObject, "Start", "Out");
		// Label was made by the UiNodes loop as the parent of Label/Text and Label/Strength.
		pub.gameObject.AddComponent<CPublicPopup>().label = pub.FindChild("Label");
		// In scene 0 the popup hides itself in Start; elsewhere it starts hidden (its Update needs a set* call first).
		if (Application.loadedLevel > 0) pub.gameObject.SetActive(false);
		// These popups and overlays are created hidden; CUIController below fetches several of
		// them (Block, Objects, Great, Success, Retry), so this call must come first.
		Off(ui, "PopUpUI/Info", "PopUpUI/Shop", "PopUpUI/Map", "PopUpUI/Gameover", "PopUpUI/Result", "PopUpUI/Result_T",
			"PopUpUI/Hospital", "PopUpUI/Charge", "PopUpUI/OptionPopup", "PopUpUI/WaitRoom", "HUD/Joystick/Canvas/Image/Buff",
			"Block", "Objects", "PlayerDeath", "NextSeneLoading", "Great", "Success", "Retry", "FireWork", "AmbientSound/Water");
		// The option popup's close buttons name it (else they would close the first animated parent).
		foreach (string b in new[] { "Button_Close/Button", "Button_Next" })
			ui.FindChild("PopUpUI/OptionPopup/Option/" + b).GetComponent<CCloseAnimation>().popup = ui.FindChild("PopUpUI/OptionPopup").gameObject;
		// The back key's layers, on the popups whose names UIPopupLayer handles.
		foreach (string p in new[] { "Public_Popup", "Info", "Map", "Shop", "Hospital" }) Node<UIPopupLayer>(ui, "PopUpUI/" + p);
		// Only the option popup's layer is handed its close button.
		Node<UIPopupLayer>(ui, "PopUpUI/OptionPopup").close = ui.FindChild("PopUpUI/OptionPopup/Option/Button_Close/Button").GetComponent<CCloseAnimation>();

		// The HP bars come from UiNodes and the overlays from the Off list, so every lookup here
		// finds a built node.
		CUIController c = go.AddComponent<CUIController>();
		c.hpbar = ui.FindChild("HUD/Joystick/Canvas/Hpbar/HP_Bar").GetComponent<Image>();
		c.hpbar_back = ui.FindChild("HUD/Joystick/Canvas/Hpbar/HP_Bar_Back").GetComponent<Image>();
		c.block = ui.FindChild("Block").gameObject;
		c.objects = ui.FindChild("Objects").gameObject;
		c.great = ui.FindChild("Great").gameObject;
		c.success = ui.FindChild("Success").gameObject;
		c.retrybutton = ui.FindChild("Retry").gameObject;
		c.toggle = ui.FindChild("HUD/Canvas2/Resource_tap/Gold/Toggle") as RectTransform;
		return ui;
	}
}
