/*
 * Handles a door trigger that moves the player on. On entry the door does one of four things: it
 * loads a training scene directly, tells a linked boss it is dead, starts an async load of the
 * next scene, or, when the target lies in a different stage, records clear progress, saves player
 * data and shows a result popup. Start decides between the last two paths and picks the popup. The
 * name 'Prev' sends the player back to the scene and position stored in player data by an earlier
 * door. Each handler switches the door off afterwards, so it fires once.
 */
using UnityEngine;

public class CNextScene : MonoBehaviour {

	public string scenename;

	private bool isonpopup = false;

	private GameObject result;

	public GameObject boos;

	public bool istraining = false;

	// Use this for initialization
	void Start ()
	{
		string[] split = scenename.Split('_');

		string[] current = Application.loadedLevelName.Split('_');

		// A 'Prev' door skips the stage check, so it always goes through the async load; Update
		// swaps the name for the stored scene.
		if(scenename.Equals("Prev"))
		{
			CPlayerData.Instance.isre = true;
			return;
		}

		//다음 스테이지 주소와 현재의 스테이지 주소 비교
		if(!split[0].Equals(current[0]))
		{
			// Only the part before the first '_' is compared, so scenes that share that prefix
			// count as one stage and use the async load.
			isonpopup = true;

			string value = string.Empty;
			
			for(int i = 0; i < CGameSystemManager.Instance.QuestFile.Table.Rows.Length; i++)
			{
				// If several rows match, the last one wins.
				if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(current[0]))
				{
					value = CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value;
				}
			}
			
			bool cleared = false;
			for(int i = 0; i < CPlayerData.Instance.finishquests.Count; i++)
			{
				// A quest counts as cleared only while no prevquest is pending.
				if(CPlayerData.Instance.finishquests[i].Equals(value) && CPlayerData.Instance.prevquest.Length < 1)
				{
					cleared = true;
				}
			}

			if(result == null)
			{
				if(!cleared)
				{
					// Result_T is picked for a stage whose quest is already cleared, and Result
					// otherwise. The choice is cached, and the trigger handlers reuse it, because
					// their own check runs only while result is still null.
					result = GameObject.Find("UICamera/PopUpUI/Result");
				}
				else
				{
					result = GameObject.Find("UICamera/PopUpUI/Result_T");
				}
			}
		}
		// Non-Prev doors reset isre; a Prev door's Update sets it back after every Start has run,
		// whatever order the Start calls took.
		CPlayerData.Instance.isre = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(scenename.Equals("Prev"))
		{
			// After this runs, scenename no longer equals 'Prev', so the swap happens once.
			scenename = CPlayerData.Instance.prevscene;
			CPlayerData.Instance.isre = true;
			return;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag.Equals("Player"))
		{
			// Keeps the player data object alive across the scene load.
			DontDestroyOnLoad (CPlayerData.Instance);

			if(istraining)
			{
				// Training doors load synchronously and skip the progress, popup and return-point
				// handling.
				Application.LoadLevel(scenename);

				gameObject.SetActive(false);
				return;
			}
			
			if(boos != null)
			{
				// With a boss linked, the door only calls setDead and loads nothing.
				boos.GetComponent<CBossFirst>().setDead();
				gameObject.SetActive(false);
				return;
			}
			
			if(!isonpopup)
			{
				// A load already in flight blocks a second one, so repeated triggers do not start
				// extra loads.
				if(CPlayerData.Instance.nextlevelprogress == null)
				{
					// Activation is switched off and back on within the same call, so
					// allowSceneActivation ends up true and the scene activates as soon as loading
					// ends; meanwhile the loading overlay shows and play is paused.
					CPlayerData.Instance.nextlevelprogress = Application.LoadLevelAsync(scenename);
					CPlayerData.Instance.nextlevelprogress.allowSceneActivation = false;
					
					GameObject.Find("UICamera").transform.FindChild("NextSeneLoading").gameObject.SetActive(true);
					CPlayerData.Instance.ispause = true;
					CPrefabManager.Instance.isSetting = false;				
					CPlayerData.Instance.nextlevelprogress.allowSceneActivation = true;
				}
			}
			else
			{
				CGameSystemManager.Instance.nextscene = scenename;
				
				CPlayerData.Instance.ispause = true;
				
				// Parses the target name. For a name such as 'Chapter2Stage 3_1', split[0] is
				// 'Chapter2Stage 3', split2 is {'Chapter2', '3'} and split3 is {'', '2'}. A name
				// without 'Chapter' before 'Stage ' leaves index 1 missing, and the progress lines
				// below throw.
				string[] split = scenename.Split('_');
				string[] split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
				string[] split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
				
				string index = string.Empty;
				
				for(int i = 0; i < CGameSystemManager.Instance.QuestFile.Table.Rows.Length; i++)
				{
					if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(split[0]))
					{
						index = CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value;
					}
				}
				
				bool finished = false;
				for(int i = 0; i < CPlayerData.Instance.finishquests.Count; i++)
				{
					if(CPlayerData.Instance.finishquests[i].Equals(index))
					{
						finished = true;
					}
				}
				
				Debug.Log("already finish ? (" + finished + ")");
				
				if(result == null)
				{
					if(!finished)
					{
						result = GameObject.Find("UICamera/PopUpUI/Result");
					}
					else
					{
						result = GameObject.Find("UICamera/PopUpUI/Result_T");
					}
				}

					//보통 모드에 따라 클리어 시점 기록
					if(CPlayerData.Instance.gamelevel == 0)
					{
						// Normal progress is kept 0-based. With the target in chapter 2 stage 3,
						// clearchapter 0 becomes 1 with clearstage 0, and clearchapter 1 with
						// clearstage below 2 gets clearstage 2. Any other stored chapter is left
						// as it is.
						if(CPlayerData.Instance.clearchapter == int.Parse(split3[1]) - 2)
						{
							CPlayerData.Instance.clearchapter = int.Parse(split3[1]) - 1;
							CPlayerData.Instance.cchapter = int.Parse(split3[1]) - 1;
							CPlayerData.Instance.clearstage = 0;
						}
						else if(CPlayerData.Instance.clearchapter == int.Parse(split3[1]) - 1 && CPlayerData.Instance.clearstage < int.Parse(split2[1]) - 1)
						{
							CPlayerData.Instance.clearstage = int.Parse(split2[1]) - 1;
						}
					}
					else if(CPlayerData.Instance.gamelevel == 1)
					{
						// Higher difficulties log "chapter_stage" keys of the current scene instead,
						// once each, as in next().
						split = Application.loadedLevelName.Split('_');
						split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
						split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
						// The key is built from parsed numbers, so a current scene named
						// 'Chapter1Stage 04_2' gives '1_4'.
						string noamlindex = (int.Parse(split3[1])) + "_" + (int.Parse(split2[1]));
						if(!CPlayerData.Instance.noaml.Contains(noamlindex))
						{
							CPlayerData.Instance.noaml.Add(noamlindex);
						}
					}
					else if(CPlayerData.Instance.gamelevel == 2)
					{
						split = Application.loadedLevelName.Split('_');
						split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
						split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
						string noamlindex = (int.Parse(split3[1])) + "_" + (int.Parse(split2[1]));
						if(!CPlayerData.Instance.hard.Contains(noamlindex))
						{
							CPlayerData.Instance.hard.Add(noamlindex);
						}
					}

				CGameSystemManager.Instance.writePlayerData();

				// The popup's parent panel is switched on too, since an inactive parent would keep
				// the popup hidden.
				result.transform.parent.gameObject.SetActive(true);
				result.SetActive(true);
			}

			if(!CPlayerData.Instance.isre)
			{
				// While isre is false, the door records this scene, its 'Pos' child and the camera
				// height as the return point for a later 'Prev' door; scenes that hold a Prev door
				// leave the stored point alone.
				CPlayerData.Instance.prevscene = Application.loadedLevelName;
				CPlayerData.Instance.prevpos = transform.FindChild("Pos").position;
				CPlayerData.Instance.pos_y = Camera.main.GetComponent<CPlayerCamera>().pos_y;
			}

			// Switching the door off stops the trigger from firing again.
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// This repeats the enter handler for a player already inside when the trigger becomes active.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if(collider.tag.Equals("Player")){
			DontDestroyOnLoad(CPlayerData.Instance);

			if(istraining)
			{
				Application.LoadLevel(scenename);

				gameObject.SetActive(false);
				return;
			}
			
			if(boos != null)
			{
				boos.GetComponent<CBossFirst>().setDead();
				gameObject.SetActive(false);
				return;
			}
				
			if(!isonpopup)
			{
				if(CPlayerData.Instance.nextlevelprogress == null)
				{
					CPlayerData.Instance.nextlevelprogress = Application.LoadLevelAsync(scenename);
					CPlayerData.Instance.nextlevelprogress.allowSceneActivation = false;
					
					GameObject.Find("UICamera").transform.FindChild("NextSeneLoading").gameObject.SetActive(true);

					CPlayerData.Instance.ispause = true;
					CPrefabManager.Instance.isSetting = false;
					CPlayerData.Instance.nextlevelprogress.allowSceneActivation = true;
				}
			}else{
				CGameSystemManager.Instance.nextscene = scenename;
				
				CPlayerData.Instance.ispause = true;
				
				string[] split = scenename.Split('_');
				string[] split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
				string[] split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
				
				string index = string.Empty;
				
				for(int i = 0; i < CGameSystemManager.Instance.QuestFile.Table.Rows.Length; i++)
				{
					if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(split[0]))
					{
						index = CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value;
					}
				}
				
				bool finished = false;
				for(int i = 0; i < CPlayerData.Instance.finishquests.Count; i++)
				{
					if(CPlayerData.Instance.finishquests[i].Equals(index))
					{
						finished = true;
					}
				}
				
				if(result == null)
				{
					if(!finished)
					{
						result = GameObject.Find("UICamera/PopUpUI/Result");
					}
					else
					{
						result = GameObject.Find("UICamera/PopUpUI/Result_T");
					}
				}
				
				//보통 모드에 따라 클리어 시점 기록
				if(CPlayerData.Instance.gamelevel == 0)
				{
					if(CPlayerData.Instance.clearchapter == int.Parse(split3[1]) - 2)
					{
						CPlayerData.Instance.clearchapter = int.Parse(split3[1]) - 1;
						CPlayerData.Instance.cchapter = int.Parse(split3[1]) - 1;
						CPlayerData.Instance.clearstage = 0;
					}
					else if(CPlayerData.Instance.clearchapter == int.Parse(split3[1]) - 1 && CPlayerData.Instance.clearstage < int.Parse(split2[1]) - 1)
					{
						CPlayerData.Instance.clearstage = int.Parse(split2[1]) - 1;
					}
				}
				else if(CPlayerData.Instance.gamelevel == 1)
				{
					split = Application.loadedLevelName.Split('_');
					split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
					split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
					string noamlindex = (int.Parse(split3[1])) + "_" + (int.Parse(split2[1]));
					if(!CPlayerData.Instance.noaml.Contains(noamlindex))
					{
						CPlayerData.Instance.noaml.Add(noamlindex);
					}
				}
				else if(CPlayerData.Instance.gamelevel == 2)
				{
					split = Application.loadedLevelName.Split('_');
					split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
					split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
					string noamlindex = (int.Parse(split3[1])) + "_" + (int.Parse(split2[1]));
					if(!CPlayerData.Instance.hard.Contains(noamlindex))
					{
						CPlayerData.Instance.hard.Add(noamlindex);
					}
				}
				CGameSystemManager.Instance.writePlayerData();
				// Unlike the enter handler, this path also silences the forest ambience before
				// showing the popup, and it writes no log line.
				GameObject.Find("UICamera/AmbientSound/Forest").SetActive(false);


				result.transform.parent.gameObject.SetActive(true);
				result.SetActive(true);
			}

			if(!CPlayerData.Instance.isre)
			{
				CPlayerData.Instance.prevscene = Application.loadedLevelName;
				CPlayerData.Instance.prevpos = transform.FindChild("Pos").position;
				CPlayerData.Instance.pos_y = Camera.main.GetComponent<CPlayerCamera>().pos_y;
			}

			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the result popup for scenename without a trigger, recording progress and saving as the
	/// handlers do. It does not pause, store a return point or switch the door off.
	/// </summary>
	public void next()
	{
		CGameSystemManager.Instance.nextscene = scenename;
		
		
		string[] split = scenename.Split('_');
		string[] split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
		string[] split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
		
		string index = string.Empty;
		for(int i = 0; i < CGameSystemManager.Instance.QuestFile.Table.Rows.Length; i++)
		{
			if(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(split[0]))
			{
				index = CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value;
			}
		}
		if(result == null)
		{
			// Here the popup choice follows the lap-time mode setting rather than whether the
			// target's quest is finished.
			if(!CWantedSetting.IsLapTimeMode)
			{
				result = GameObject.Find("UICamera/PopUpUI/Result");
			}
			else
			{
				result = GameObject.Find("UICamera/PopUpUI/Result_T");
			}
			
		}
		
		//보통 모드에 따라 클리어 시점 기록
		if(CPlayerData.Instance.gamelevel == 0)
		{
			if(CPlayerData.Instance.clearchapter == int.Parse(split3[1]) - 2)
			{
				CPlayerData.Instance.clearchapter = int.Parse(split3[1]) - 1;
				CPlayerData.Instance.cchapter = int.Parse(split3[1]) - 1;
				CPlayerData.Instance.clearstage = 0;
			}
			else if(CPlayerData.Instance.clearchapter == int.Parse(split3[1]) - 1 && CPlayerData.Instance.clearstage < int.Parse(split2[1]) - 1)
			{
				CPlayerData.Instance.clearstage = int.Parse(split2[1]) - 1;
			}
		}
		else if(CPlayerData.Instance.gamelevel == 1)
		{
			split = Application.loadedLevelName.Split('_');
			
			split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
			split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
			
			string noamlindex = (int.Parse(split3[1])) + "_" + (int.Parse(split2[1]));

			if(!CPlayerData.Instance.noaml.Contains(noamlindex))
			{
				CPlayerData.Instance.noaml.Add(noamlindex);
			}
		}
		else if(CPlayerData.Instance.gamelevel == 2)
		{
			split = Application.loadedLevelName.Split('_');
			
			split2 = split[0].Split(new string[]{"Stage "}, System.StringSplitOptions.None);
			split3 = split2[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
			
			string noamlindex = (int.Parse(split3[1])) + "_" + (int.Parse(split2[1]));
			if(!CPlayerData.Instance.hard.Contains(noamlindex))
			{
				CPlayerData.Instance.hard.Add(noamlindex);
			}
		}

		CGameSystemManager.Instance.writePlayerData();
		GameObject.Find("UICamera/AmbientSound/Forest").SetActive(false);
		
		

		result.transform.parent.gameObject.SetActive(true);
		result.SetActive(true);
	}
}
