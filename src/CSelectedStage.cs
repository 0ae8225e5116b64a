/*
 * Drives one stage button on the stage select screen. Selected holds a string whose part before
 * the first '_' reads like "ChapterN Stage M" and matches a quest table Scene. The parent's name
 * "off_NN" gives the stage number, and the grandparent's name "ChapterN" gives the chapter. Start
 * marks the button cleared, shows its stars, and lights the current difficulty indicator. setStage
 * runs when the stage is picked: it registers the button with CUIController, picks a difficulty,
 * and fills in the lap time and gold texts.
 */
using UnityEngine;
using UnityEngine.UI;
public class CSelectedStage : MonoBehaviour {

	public string Selected;
	public CInGameButtons button;
	public Transform selecteffect;

	public GameObject[] on;
	public GameObject[] off;
	public Text timelap,gold;
	int level=0;
	int selectlevel=0;
	int time = -1;

	// Use this for initialization
	void Start () {
		startlevel ();

		string[] selectString = Selected.Split('_');
		string selectQuestIndex = string.Empty;
		// When several rows share the scene, the last matching row wins.
		for (int i = 0; i < CGameSystemManager.Instance.QuestFile.Table.Rows.Length; i++) {
			if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(selectString[0])){
				selectQuestIndex = CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value;
			}
		}
		// finishquests and timerecord are read with the same index, so they must stay parallel.
		for (int i = 0; i < CPlayerData.Instance.finishquests.Count; i++) {
			if (CPlayerData.Instance.finishquests[i].Equals (selectQuestIndex)) {
				transform.FindChild ("Clear").gameObject.SetActive(true);
				time = CPlayerData.Instance.timerecord[i];
			}
		}

		// Stars are 3 for a hard clear, 2 for a normal clear, 1 for a plain clear and 0 otherwise.
		int star = getStar ();
		if (star > 0) {
			transform.FindChild ("Clear").gameObject.SetActive (true);

			for (int i = 0; i < star; i++) {
				transform.FindChild ("Clear/" + (i+1)).gameObject.SetActive (true);
			}
		}

		string name = "off_";
		name += (CPlayerData.Instance.clearstage+1).ToString ("D2");



		// clearchapter is zero-based, so with clearchapter 1 only buttons under "Chapter2" reset
		// their indicators.
		if (!transform.parent.parent.name.Equals ("Chapter" + (CPlayerData.Instance.clearchapter + 1))) {
			
		} else {
			// Loops over indices 0 to level, so on and off need at least level+1 entries (level is
			// 0 to 2).
			for(int i=0;i<level+1;i++)
			{
				on[i].SetActive(false);
				off[i].SetActive(false);
			}
			
			on[level].SetActive(true);
		}
	}

	public void setStage()
	{
		transform.root.GetComponent<CUIController> ().selected = this;
		setLevel ();
		button.properties = Selected;
		CPlayerData.Instance.gamelevel = selectlevel;
		selecteffect.position = transform.parent.position;
		// Resets all three, then hides off up to selectlevel. With selectlevel 1, off[0] and
		// off[1] are hidden, off[2] stays shown and on[1] is lit.
		for (int i=0;i<3;i++)
		{
			on[i].SetActive(false);
			off[i].SetActive(true);
		}
		for(int i=0;i<selectlevel+1;i++)
			off[i].SetActive(false);
		on[selectlevel].SetActive(true);

		if(transform.FindChild ("Sound").GetComponent<AudioSource>() != null)
		{
			transform.FindChild ("Sound").GetComponent<AudioSource>().Play();
		}

		// time is in seconds, so 125 shows "02 : 05". The initial -1 means no record, and "00 :
		// 00" is shown instead.
		if (time >= 0) {
			timelap.text = (time / 60).ToString ("D2") + " : " + (time % 60).ToString ("D2");
		} else {
			timelap.text = 0.ToString ("D2") + " : " + 0.ToString ("D2");
		}

		string[] selectString = Selected.Split ('_');
		gold.text = CGameSystemManager.Instance.getStageClearGold (selectString [0], selectlevel).ToString ();
	}

	public void setStageLevel(int i)
	{
		string[] selectString = Selected.Split ('_');
		gold.text = CGameSystemManager.Instance.getStageClearGold (selectString [0], i).ToString ();
	}

	/// <summary>
	/// For Selected "Chapter2 Stage 3_x" under parent "off_03", the hard or normal entry to look
	/// for is "2_3".
	/// </summary>
	public int getStar()
	{
		string[] selectString = Selected.Split ('_');
		// Splitting on "Stage " leaves "ChapterN " in stageparts[0]; int.Parse then reads N from
		// chapterparts[1] and ignores the trailing space.
		string[] stageparts = selectString [0].Split (new string[]{ "Stage " }, System.StringSplitOptions.None);
		string[] chapterparts = stageparts [0].Split (new string[]{ "Chapter" }, System.StringSplitOptions.None);

		string[] offparts = transform.parent.name.Split (new string[]{ "off_" }, System.StringSplitOptions.None);

		string[] normalparts = null;
		string[] hardparts = null;

		for (int i = 0; i < CPlayerData.Instance.hard.Count; i++) {
			hardparts = CPlayerData.Instance.hard [i].Split ('_');
			if (int.Parse (hardparts [1]) == int.Parse (offparts [1]) && int.Parse (hardparts [0]) == int.Parse (chapterparts [1])) {
				return 3;
			}
		}
		for (int i = 0; i < CPlayerData.Instance.noaml.Count; i++) {
			normalparts = CPlayerData.Instance.noaml [i].Split ('_');
			if (int.Parse (normalparts [1]) == int.Parse (offparts [1]) && int.Parse (normalparts [0]) == int.Parse (chapterparts [1])) {
				return 2;
			}
		}

		// Any chapter before the one in progress counts as cleared.
		if (CPlayerData.Instance.clearchapter + 1 > int.Parse (chapterparts [1])) {
			return 1;
		}

		// With clearchapter 1 and clearstage 2, stages 1 and 2 of chapter 2 score 1.
		if (CPlayerData.Instance.clearstage + 1 > int.Parse (offparts [1]) && CPlayerData.Instance.clearchapter + 1 == int.Parse (chapterparts [1])) {
			return 1;
		}


		return 0;
	}

	/// <summary>
	/// Sets level from current progress, not from this button. With clearchapter 0 and clearstage
	/// 4, the key is "1_5". If neither test matches, level stays 0.
	/// </summary>
	public void startlevel()
	{
		string[] a = null;
		string[] b = null;

		string name = (CPlayerData.Instance.clearchapter + 1) + "_" +(CPlayerData.Instance.clearstage + 1);

		if (CPlayerData.Instance.noaml.Count > 0) {
			if (CPlayerData.Instance.noaml.Contains (name)) {
				level = 2;
				return;
			}
		}

		if (CPlayerData.Instance.clearchapter == 3 && CPlayerData.Instance.clearstage == 0) {
			level = 1;
			return;
		}
	}

	/// <summary>
	/// Same tests as getStar without the hard list. When nothing matches, selectlevel keeps its
	/// previous value.
	/// </summary>
	public void setLevel()
	{
		string[] selectString = Selected.Split ('_');
		string[] stageparts = selectString [0].Split (new string[]{ "Stage " }, System.StringSplitOptions.None);
		string[] chapterparts = stageparts [0].Split (new string[]{ "Chapter" }, System.StringSplitOptions.None);

		string[] offparts = transform.parent.name.Split (new string[]{ "off_" }, System.StringSplitOptions.None);

		string[] normalparts = null;

		for (int i = 0; i < CPlayerData.Instance.noaml.Count; i++) {
			normalparts = CPlayerData.Instance.noaml [i].Split ('_');
			if (int.Parse (normalparts [1]) == int.Parse (offparts [1]) && int.Parse (normalparts [0]) == int.Parse (chapterparts [1])) {
				selectlevel = 2;
				return;
			}
		}
		if (CPlayerData.Instance.clearchapter + 1 > int.Parse (chapterparts [1])) {
			selectlevel = 1;
			return;
		}

		if (CPlayerData.Instance.clearstage + 1 > int.Parse (offparts [1]) && CPlayerData.Instance.clearchapter + 1 == int.Parse (chapterparts [1])) {
			selectlevel = 1;
			return;
		}
	}
}
