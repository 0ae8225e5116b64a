/*
 * Drives the lobby and stage UI from the shared CPlayerData singleton. Start resets per-scene
 * session values and draws the health bars. Update then polls that singleton every frame to toggle
 * the pause blocker, joystick, option displays and lobby popups. Scene index 0 is treated as the
 * lobby and any higher index as a stage, and many branches split on Application.loadedLevel.
 * Public methods are button callbacks that change the same singleton flags, persist sound and
 * vibration settings, or forward to CGooglePlayController.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIController : MonoBehaviour {
	
	//testmode : true 기획자가 캐릭터 죽어도 상황 확인이 가능하도록 설정
	public bool istestmode = false;


	private int playerHP;
	private GameObject lastheart;
	/// <summary>
	/// Lobby object group that Update hides while the Shop, Info or Map popup is open, and shows
	/// again once none of them is.
	/// </summary>
	public GameObject objects;

	/// <summary>
	/// Front health bar, filled from current hit points in setPlayerHitPoint.
	/// </summary>
	public Image hpbar;
	/// <summary>
	/// Back health bar, filled from playerPrevHitPoint so it lags behind damage. It may be null,
	/// and every write to it checks for that first.
	/// </summary>
	public Image hpbar_back;

	/// <summary>
	/// Input blocker that Update shows while ispause is set and hides otherwise.
	/// </summary>
	public GameObject block;
	public RectTransform toggle; 
	public GameObject retrybutton;

	/// <summary>
	/// Effect templates cloned by setSuccess; both kinds of clone are placed at success's position.
	/// </summary>
	public GameObject great;
	public GameObject success;

	public CSelectedStage selected;


	/// <summary>
	/// Set to 1 by setAniPlay and reset to 0 by Update in the lobby once the strength clip is no
	/// longer enabled.
	/// </summary>
	private int state=0;

	void Start () 
	{
		CGooglePlayController.Instance.hideAdMobBanner ();

		CPlayerData.Instance.prevgold = 0;

		// Starts the back bar equal to current HP so no drain plays on scene entry. For example,
		// 30 of 100 gives a fill of 0.3.
		CPlayerData.Instance.playerPrevHitPoint = CPlayerData.Instance.playerHitPoint;

		float ratio = CPlayerData.Instance.playerPrevHitPoint / (float)CPlayerData.Instance.playerMaxHitPoint;

		if(hpbar_back != null)
		{
			hpbar_back.fillAmount = ratio;
		}


		// Refreshes the front bar, or raises the game-over popup at once if HP is already 0 or
		// less.
		setPlayerHitPoint ();

		CGameSystemManager.Instance.nowPopup.Clear ();

		// Dropping the pending load here lets Update show the joystick again.
		CPlayerData.Instance.nextlevelprogress = null;

		if(Application.loadedLevel>0)
		{

			Transform tr = transform.FindChild("HUD/Canvas2/StageName");
		
			if(tr)
			{
				tr.gameObject.SetActive(true);
				// At this level, scene names must contain '_' or sceneparts[1] throws. For a name
				// like Forest_0, only the part-0 scene logs Stage Enter, with Forest as the label.
				string[] sceneparts = Application.loadedLevelName.Split('_');

				if(sceneparts[1].Equals("0") == true)
				{
					CGameSystemManager.Instance.googleAnalytics.LogEvent ("Stage Enter", sceneparts[0], "dummy", 1);
					CGameSystemManager.Instance.googleAnalytics.DispatchHits ();
				}
			}

		}
		else
		{
			// Only in the lobby are the session fields reset, the retry count zeroed and Google
			// Play initialised.
			CPlayerData.Instance.prevscene = string.Empty;
			CPlayerData.Instance.isre = false;
			CPlayerData.Instance.pos_y = 0;
			CPlayerData.Instance.isonplay = false;
			CPlayerData.Instance.prevquest = string.Empty;

			CGameSystemManager.Instance.retrycount = 0;

			CGooglePlayController.Instance.Init ();
		}

		Pet.ins.ChangePet ();
	}

	void Update () 
	{
		// The isMap request opens the Map popup once. Clearing the flag stops it reopening every
		// frame.
		if(CPlayerData.Instance.isMap == true && Application.loadedLevel==0)
		{
			transform.FindChild("PopUpUI").gameObject.SetActive(true);
			transform.FindChild("PopUpUI").FindChild("Map").gameObject.SetActive(true);

			CPlayerData.Instance.isMap = false;
		}
					
		if(CPlayerData.Instance.ispause == true)
		{
			block.SetActive(true);
			
			if(CPlayerData.Instance.playerHitPoint <= 0)
			{
				CPlayerData.Instance.ispause = true;
			}

			if(Application.loadedLevel > 0)
			{
				// While the Result popup is showing, this object's music is stopped each frame.
				if(transform.FindChild("PopUpUI/Result").gameObject.activeInHierarchy == true)
				{
					GetComponent<AudioSource>().Stop();

					CPlayerData.Instance.ispause = true;
				}

				if(GameObject.Find ("Main Camera/Canvas/Lock") != null && GameObject.Find ("Main Camera/Canvas/Lock").gameObject.activeInHierarchy == true)
				{
					CPlayerData.Instance.ispause = true;
				}
			}
		}
		else
			block.SetActive(false);



		// While Photon is connected, pause and the pending load are cleared every frame, so this
		// flag never keeps a networked game paused.
		if (PhotonNetwork.connectionState == ConnectionState.Connected) 
		{
			CPlayerData.Instance.ispause = false;
			CPlayerData.Instance.nextlevelprogress = null;
		}

		// While a load is pending, the joystick is hidden and scene activation is allowed so the
		// load can finish. With no load pending, the joystick is shown.
		if(CPlayerData.Instance.nextlevelprogress != null)
		{
			transform.FindChild("HUD").FindChild ("Joystick").gameObject.SetActive (false);

			if (!CPlayerData.Instance.nextlevelprogress.allowSceneActivation)
				CPlayerData.Instance.nextlevelprogress.allowSceneActivation = true;

			if (PhotonNetwork.connectionState == ConnectionState.Connected) 
			{
				transform.FindChild ("HUD").FindChild ("Joystick").gameObject.SetActive (true);
			}
		}
		else
		{
			transform.FindChild ("HUD").FindChild ("Joystick").gameObject.SetActive (true);
		}

		// Animates the back bar. A drop is walked down one hit point per frame, while a rise is
		// applied at once. For example, prev 30, HP 25 and max 100 fill 0.29, 0.28 and so on down
		// to 0.25 over five frames.
		if (CPlayerData.Instance.playerPrevHitPoint != CPlayerData.Instance.playerHitPoint) {
		
			if (CPlayerData.Instance.playerPrevHitPoint > CPlayerData.Instance.playerHitPoint) {
			
				CPlayerData.Instance.playerPrevHitPoint--;
			} else {
				CPlayerData.Instance.playerPrevHitPoint = CPlayerData.Instance.playerHitPoint;
			}

			float ratio = CPlayerData.Instance.playerPrevHitPoint / (float)CPlayerData.Instance.playerMaxHitPoint;

			if(hpbar_back != null)
			{
				hpbar_back.fillAmount = ratio;
			}
		}
			
		// These blocks only switch the displays to Off; nothing in this method sets On back.
		if(CPlayerData.Instance.isSound == false)
		{
			transform.FindChild("PopUpUI/OptionPopup/Option/Sound/On").gameObject.SetActive(false);
			transform.FindChild("PopUpUI/OptionPopup/Option/Sound/Off").gameObject.SetActive(true);
		}

		if(CPlayerData.Instance.isVibe == false)
		{
			transform.FindChild("PopUpUI/OptionPopup/Option/Vibe/On").gameObject.SetActive(false);
			transform.FindChild("PopUpUI/OptionPopup/Option/Vibe/Off").gameObject.SetActive(true);
		}



		if(Application.loadedLevel==0)
		{
			if(state == 1)
			{
				Animation ani = GetComponent<Animation>();

				if(ani["strength"].enabled == false)
				{
					state = 0;
				}
			}

			// An open Shop, Info or Map popup hides objects in both branches. Only the inactive
			// branch shows objects again, when none of the three is open.
			if(objects.activeInHierarchy == true)
			{
				if(transform.FindChild("PopUpUI/Shop").gameObject.activeInHierarchy == true)
				{
					objects.SetActive(false);
				}
				else
				{
					if(transform.FindChild("PopUpUI/Info").gameObject.activeInHierarchy == true)
					{
						objects.SetActive(false);
					}
					else
					{
						if(transform.FindChild("PopUpUI/Map").gameObject.activeInHierarchy == true)
						{
							objects.SetActive(false);
						}
					}
				}
			}
			else
			{
				if(transform.FindChild("PopUpUI/Shop").gameObject.activeInHierarchy == true)
				{
					objects.SetActive(false);
				}
				else
				{
					if(transform.FindChild("PopUpUI/Info").gameObject.activeInHierarchy == true)
					{
						objects.SetActive(false);
					}
					else
					{
						if(transform.FindChild("PopUpUI/Map").gameObject.activeInHierarchy == true)
						{
							objects.SetActive(false);
						}
						else
						{
							objects.SetActive(true);
						}
					}
				}
			}

			// Escape in the lobby hands off to the shared quit popup.
			if(Input.GetKeyDown(KeyCode.Escape) == true)
			{
				CPublicPopup.Instance.setquite();
			}
		}
	}

	/// <summary>
	/// Stores the chosen level in CPlayerData and passes it to the selected-stage display.
	/// </summary>
	public void setLevel(int i)
	{
		CPlayerData.Instance.gamelevel = i;

		selected.setStageLevel (i);
	}

	public void setpause()
	{
		CPlayerData.Instance.ispause = true;
	}

	/// <summary>
	/// Does nothing while HP is 0 or less, so the game-over pause cannot be cleared here.
	/// </summary>
	public void setunPause()
	{
		if(CPlayerData.Instance.playerHitPoint > 0)
			CPlayerData.Instance.ispause = false;
	}

	/// <summary>
	/// Hides every PopUpUI child except Popup_Item_L and Popup_Item_R, plays the close sound and
	/// clears the pause flag.
	/// </summary>
	public void closeAllPopup()
	{
		for(int i=0; i<transform.FindChild("PopUpUI").childCount; i++)
		{
			if(transform.FindChild("PopUpUI").GetChild(i).name.Equals("Popup_Item_L"))
			{
				continue;
			}
			else if(transform.FindChild("PopUpUI").GetChild(i).name.Equals("Popup_Item_R"))
			{
				continue;
			}

			transform.FindChild("PopUpUI").GetChild(i).gameObject.SetActive(false);
		}

		transform.FindChild("Sound/CloseSound").GetComponent<AudioSource>().Play();

		if(Application.loadedLevel==0)
		{
			// In the lobby the whole PopUpUI container is hidden too; in stages it stays active.
			transform.FindChild("PopUpUI").gameObject.SetActive(false);
		}

		CPlayerData.Instance.ispause = false;

		// If a Tutorial object with a child named 4 exists, that step is shown again after
		// closing.
		if(GameObject.Find ("Tutorial") != null && GameObject.Find("Tutorial").transform.FindChild("4") != null)
		{
			GameObject.Find ("Tutorial").transform.FindChild ("4").gameObject.SetActive (true);
		}

		System.GC.Collect ();
	}

	public void openURL(string s)
	{
		Application.OpenURL (s);
	}

	/// <summary>
	/// Adds hit points and clamps them to the maximum. For example, 90 + 20 with max 100 gives 100.
	/// The bars are not refreshed here.
	/// </summary>
	public void restoreHealth(int i)
	{
		CPlayerData.Instance.playerHitPoint += i;

		if(CPlayerData.Instance.playerHitPoint > CPlayerData.Instance.playerMaxHitPoint)
		{
			CPlayerData.Instance.playerHitPoint = CPlayerData.Instance.playerMaxHitPoint;
		}
	}

	public void showLeaderBoard()
	{
		CGooglePlayController.Instance.showLeaderBoard ();
	}
	
	public void showAchievement()
	{
		CGooglePlayController.Instance.ShowAchievement ();
	}

	public void saveCloud()
	{
		// Plays the save button's animation before the cloud save is requested.
		transform.FindChild ("HUD/Toggle/Toggle_Save").GetComponent<Animation> ().Play ();
		CGooglePlayController.Instance.SaveToCloud ();
	}

	public void LoadCloud()
	{
		CGooglePlayController.Instance.LoadFromCloud ();
	}

	public void showSaveData()
	{


	}

	/// <summary>
	/// Sets the flag and also copies it into CUILoadingFromCDN.Instance.vd, then calls write so the
	/// choice persists. viberationOff, soundOn and soundOff follow the same steps.
	/// </summary>
	public void viberationOn()
	{
		CPlayerData.Instance.isVibe = true;

		CUILoadingFromCDN.Instance.vd.vibe = true;
		CUILoadingFromCDN.Instance.write ();
	}

	public void viberationOff()
	{
		CPlayerData.Instance.isVibe = false;

		CUILoadingFromCDN.Instance.vd.vibe = false;
		CUILoadingFromCDN.Instance.write ();
	}

	public void showBanner()
	{
		CGooglePlayController.Instance.showAdMobBanner ();
	}		

	public void hideBanner()
	{
		CGooglePlayController.Instance.hideAdMobBanner ();
	}

	public void soundOn()
	{
		CPlayerData.Instance.isSound = true;
		// AudioListener.pause pauses all audio in the scene, not only this object's source.
		AudioListener.pause = false;

		CUILoadingFromCDN.Instance.vd.sound = true;
		CUILoadingFromCDN.Instance.write ();
	}
	
	public void soundOff()
	{
		CPlayerData.Instance.isSound = false;
		AudioListener.pause = true;

		CUILoadingFromCDN.Instance.vd.sound = false;
		CUILoadingFromCDN.Instance.write ();
	}

	/// <summary>
	/// Redraws the front bar from current HP, or enters game over when HP is 0 or less.
	/// </summary>
	public void setPlayerHitPoint()
	{
		if(CPlayerData.Instance.playerHitPoint <= 0)
		{
			// Every call made at 0 HP or below adds a retry, including the one from Start.
			CGameSystemManager.Instance.retrycount++;

			CPlayerData.Instance.playerHitPoint = 0;
			CPlayerData.Instance.ispause = true;

			transform.FindChild("PopUpUI").gameObject.SetActive(true);
			transform.FindChild("PopUpUI/Gameover").gameObject.SetActive(true);

			transform.FindChild ("AmbientSound/Forest").gameObject.SetActive (false);

			// Only test mode hides the HUD and shows PlayerDeath; both modes show the Gameover
			// popup and pause.
			if(istestmode == false)
			{
			}
			else
			{
				CPlayerData.Instance.ispause = true;

				transform.FindChild("HUD").gameObject.SetActive(false);
				transform.FindChild("PlayerDeath").gameObject.SetActive(true);
			}

			GetComponent<AudioSource>().Stop();

			hpbar.fillAmount = 0;

			System.GC.Collect();
		}
		else
		{
			// While Photon is connected, the bar uses ten times the maximum. For example, 50 HP of
			// 100 fills 0.5 offline and 0.05 online.
			int maxhp = CPlayerData.Instance.playerMaxHitPoint;

			if(PhotonNetwork.connected == true)
			{
				maxhp = CPlayerData.Instance.playerMaxHitPoint * 10;
			}

			float ratio = CPlayerData.Instance.playerHitPoint/(float)maxhp;

			if(hpbar)
			{
				hpbar.fillAmount = ratio;
			}


			// Restarts this object's music if a game over had stopped it.
			if(GetComponent<AudioSource>().isPlaying == false)
			{
				GetComponent<AudioSource>().Play();
			}
		}
	}
	


	/// <summary>
	/// Plays the default animation and marks state so Update can watch the strength clip end.
	/// </summary>
	public void setAniPlay()
	{
		GetComponent<Animation> ().Play ();

		state = 1;
	}

	public void setSuccess()
	{
		// Chooses the success effect when addatkA equals addminA, and the great effect otherwise.
		if(CPlayerData.Instance.addatkA == CPlayerData.Instance.addminA)
		{
			GameObject effect = Instantiate(success);

			effect.transform.position = success.transform.position;

			effect.SetActive(true);
		}
		else
		{
			GameObject effect = Instantiate(great);
			
			effect.transform.position = success.transform.position;
			
			effect.SetActive(true);
		}

		// Clears the three counters so the next comparison starts from zero.
		CPlayerData.Instance.addatkA = 0;
		CPlayerData.Instance.addminA = 0;
		CPlayerData.Instance.addmax = 0;
	}

}
