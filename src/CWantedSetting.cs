/*
 * Shows the quest icon for the loaded scene and, on a scene whose name ends in "_0", records that
 * scene's quest in CPlayerData. It first copies the matching child of icon under this object at
 * 1.5 scale. If no such child exists, it sets _image from icon2's child SpriteRenderer instead.
 * Unless a play is in progress, it then swaps the Quest_Tap panel for LapTime once that quest has
 * been finished. Update shows the Clear child every frame while questIndex is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CWantedSetting : MonoBehaviour {

	public GameObject icon;
	public GameObject icon2;
	public Image _image;
	public bool isNotRest = false;

	// Use this for initialization
	void Start () {
		// Scene names must contain '_'. The part after it picks the branch below, and the part
		// before it is matched against quest rows.
		string[] loadname = Application.loadedLevelName.Split ('_');
		// Only an object named "Image" that starts with an empty questIndex gets this flag, and it
		// blocks the questIndex reset below.
		if (CPlayerData.Instance.questIndex.Length <= 0 && gameObject.name.Equals ("Image")) {
			isNotRest = true;
		}

		// Both branches show the icon the same way; only the "0" branch writes questIndex.
		if (loadname [1].Equals ("0")) {

			bool flag = false;
			// The first row whose Value names a child of icon wins, and break stops the search.
			for(int i=0;i<CGameSystemManager.Instance.QuestFile.Table.Rows.Length;i++)
			{
				if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(loadname[0]))
				{
					if(icon.transform.FindChild (CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value) != null)
					{
						GameObject g = GameObject.Instantiate(icon.transform.FindChild (CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value).gameObject);
						g.transform.parent = transform;
						g.transform.localPosition = Vector3.zero;
						g.transform.localScale = new Vector3(1.5F,1.5F,1.5F);
						flag = true;
						break;
					}
				}
			}
			// In the fallback, every matching row assigns the sprite, so the last one wins.
			if(!flag)
			{
				for(int i=0;i<CGameSystemManager.Instance.QuestFile.Table.Rows.Length;i++)
				{
					if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(loadname[0]))
					{
						_image.sprite = icon2.transform.FindChild (CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value).GetComponent<SpriteRenderer>().sprite;
						_image.gameObject.SetActive(true);
					}
				}
			}

			if(!isNotRest && !CPlayerData.Instance.isonplay)
			{
				// Cleared first, so a scene with no matching row leaves questIndex empty, which
				// Update then shows as Clear.
				CPlayerData.Instance.questIndex = string.Empty;
				for(int i=0;i<CGameSystemManager.Instance.QuestFile.Table.Rows.Length;i++)
				{
					if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(loadname[0])&& !CPlayerData.Instance.isonplay)
					{
						CPlayerData.Instance.questIndex = CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value;
					}
				}
			}
		} else {
			
			bool flag = false;
			for(int i=0;i<CGameSystemManager.Instance.QuestFile.Table.Rows.Length;i++)
			{
				if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(loadname[0]))
				{
					if(icon.transform.FindChild (CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value) != null)
					{
						GameObject g = GameObject.Instantiate(icon.transform.FindChild (CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value).gameObject);
						g.transform.parent = transform;
						g.transform.localPosition = Vector3.zero;
						g.transform.localScale = new Vector3(1.5F,1.5F,1.5F);
						flag = true;
						break;
					}
				}
			}
			if(!flag)
			{
				for(int i=0;i<CGameSystemManager.Instance.QuestFile.Table.Rows.Length;i++)
				{
					if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(loadname[0]))
					{
						_image.sprite = icon2.transform.FindChild (CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value).GetComponent<SpriteRenderer>().sprite;
						_image.gameObject.SetActive(true);
					}
				}
			}
		}

		if (CPlayerData.Instance.isonplay) {
			return;
		}

		// The swap applies only when this object sits directly under Quest_Tap.
		if (transform.parent.name.Equals ("Quest_Tap")) {
			if(IsLapTimeMode)
			{
				transform.parent.gameObject.SetActive(false);
				transform.parent.parent.FindChild("LapTime").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// True when the loaded scene's quest Value, taken from the last matching row, appears in
	/// finishquests.
	/// </summary>
	public static bool IsLapTimeMode{
		get{
			string[] loadname = Application.loadedLevelName.Split ('_');
			string questIndex = string.Empty;
			for (int i = 0; i < CGameSystemManager.Instance.QuestFile.Table.Rows.Length; i++) {
				if (CGameSystemManager.Instance.QuestFile.Table.Rows [i].Scene.Equals (loadname [0])) {
					questIndex = CGameSystemManager.Instance.QuestFile.Table.Rows [i].Value;
				}
			}

			for (int i = 0; i < CPlayerData.Instance.finishquests.Count; i++) {
				if (CPlayerData.Instance.finishquests[i].Equals(questIndex)) {
					Debug.Log("CPlayerData.Instance.finishquests[i]("+ CPlayerData.Instance.finishquests[i]+")");
					return true;
				}

			}

			return false;


		}
	}
	
	// Update is called once per frame
	void Update () {
		// SetAsLastSibling moves Clear to the end of its siblings, so it draws above them in the
		// UI.
		if (CPlayerData.Instance.questIndex.Length <= 0) {
			transform.FindChild ("Clear").gameObject.SetActive(true);
			transform.FindChild ("Clear").GetComponent<RectTransform>().SetAsLastSibling();
		}
	}
}
