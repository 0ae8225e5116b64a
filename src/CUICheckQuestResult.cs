/*
 * Settles and then animates the reward screen shown after a stage is cleared. Start runs once per
 * component and finds the quest rows for the current scene. It then either totals their quest
 * reward or updates the best lap time, pays clear gold, reward and pending addgold into
 * CPlayerData, records newly finished levels, and saves. OnEnable restarts a timed state machine
 * in Update that reveals the stage gold, then the quest reward or time panel, then the total, each
 * as per-digit counters. Payment happens only in Start, while the reveal replays every time the
 * object is enabled.
 */
using UnityEngine;

public class CUICheckQuestResult : MonoBehaviour {
    public Transform quest;
    public Transform total;
    public Transform stage;

    public Transform time;
    /// <summary>
    /// 0 waits to show stage gold, 1 the quest reward or time panel, 2 the total; 3 means finished.
    /// </summary>
    private int state = 0;
    private int reward = 0;
    private int _total = 0;

    private int cloeargold = 0;
    /// <summary>
    /// Countdown before each state advances; OnEnable sets the first wait to 1, later steps use
    /// 0.1.
    /// </summary>
    private float timer = 0.1f;
    private bool isbest;
    void Start()
    {

        CPlayerData.Instance.prevquest = string.Empty;

        string questvalue = string.Empty;
     
        
        // Scene names are read as "<stage>_<suffix>": "Chapter1 Stage 3_0" gives sceneparts[0] =
        // "Chapter1 Stage 3", the key for quest rows, analytics, clear gold and the leaderboard
        // index.
        string[] sceneparts = Application.loadedLevelName.Split('_');


        
        // Every matching row contributes: reward sums all their Reward values, and questvalue ends
        // as the Value of the last match. Rows with rewards 100 and 250 give reward 350; no match
        // leaves reward 0 and questvalue empty.
        for (int i = 0; i < CGameSystemManager.Instance.QuestFile.Table.Rows.Length; i++)
        {
            if (CGameSystemManager.Instance.QuestFile.Table.Rows[i].Scene.Equals(sceneparts[0]))
            {
                questvalue = CGameSystemManager.Instance.QuestFile.Table.Rows[i].Value;
                reward += int.Parse(CGameSystemManager.Instance.QuestFile.Table.Rows[i].Reward);
            }
        }

        CGameSystemManager.Instance.googleAnalytics.LogEvent("Stage Clear", sceneparts[0], "dummy", 2);
        CGameSystemManager.Instance.googleAnalytics.DispatchHits();
        
        // The quest panel stays hidden until state 1 of Update.
        quest.gameObject.SetActive(false);
        // An empty questIndex selects the quest-reward path; a non-empty one selects the
        // time-record path, which pays no quest reward.
        if (CPlayerData.Instance.questIndex.Length <= 0)
        {
            
            // Digit rule used throughout: columns named "1", "10" … "1000000" each hold children
            // "0" to "9", and a column is kept while value / i > 0, otherwise all its digits are
            // hidden, dropping leading zeros. For 350, columns 1, 10 and 100 stay and 1000 upward
            // are hidden; here only the hiding is done ahead of time.
            for (int i = 1; i < 1000001; i *= 10)
            {
                if (reward / i > 0)
                {
                    continue;
                }
                else
                {
                    for (int j = 0; j < 10; j++)
                    {
                        quest.FindChild(i.ToString()).FindChild(j.ToString()).gameObject.SetActive(false);
                    }
                }
            }

            
        }
        else
        {

            for(int i = 0; i < CPlayerData.Instance.finishquests.Count; i++){
                if (CPlayerData.Instance.finishquests[i].Equals(questvalue))
                {
                    // timerecord is aligned with finishquests by index and holds seconds,
                    // finishlaptime / 1000 truncated, so 83450 stores 83. A 0 entry means no
                    // record yet and any time replaces it; otherwise only a strictly smaller value
                    // does, and either case posts the raw finishlaptime to the scene's
                    // leaderboard.
                    if (CPlayerData.Instance.timerecord[i] == 0)
                    {
                        CPlayerData.Instance.timerecord[i] = (int)(CPlayerData.Instance.finishlaptime / 1000);
                        isbest = true;
                        CGooglePlayController.Instance.posLeaderBoardT(CPlayerData.Instance.finishlaptime,CGameSystemManager.Instance.getLeaderBoardIndex(sceneparts[0]));
                    }
                    else if (CPlayerData.Instance.timerecord[i] > (int)(CPlayerData.Instance.finishlaptime / 1000))
                    {
                        CPlayerData.Instance.timerecord[i] = (int)((CPlayerData.Instance.finishlaptime) / 1000);
                        CGooglePlayController.Instance.posLeaderBoardT(CPlayerData.Instance.finishlaptime, CGameSystemManager.Instance.getLeaderBoardIndex(sceneparts[0]));
                        isbest = true;
                    }
                    
                   
                }
            }
        }

        // Splitting "Chapter1 Stage 3" on "Stage " yields "3", so stage_int is 2; a name without
        // "Stage " followed by an integer throws here.
        string[] stagename = sceneparts[0].Split(new string[] { "Stage " }, System.StringSplitOptions.None);
        int stage_int = int.Parse(stagename[1])-1;

        cloeargold = CGameSystemManager.Instance.getStageClearGold(sceneparts[0], CPlayerData.Instance.gamelevel);
        int friendreward = 0;

        // friendreward equals the quest reward only on the quest path and stays 0 on the time
        // path.
        if (CPlayerData.Instance.questIndex.Length <= 0)
        {
            friendreward = reward;
        }
        // Paid once: 500 clear gold + 350 reward + 20 addgold adds 870 gold, and addgold is then
        // zeroed so it is not paid again.
        _total = cloeargold + friendreward + CPlayerData.Instance.addgold;
        
        CPlayerData.Instance.gold += _total;
        CPlayerData.Instance.addgold = 0;

        if (CPrincessInGame.Instance != null && CPrincessInGame.Instance.isState())
        {
            CPlayerData.Instance.princess.Add(CPrincessInGame.Instance.index);
        }
        
        // Levels are marked by exact scene name: on gamelevel 1, "Chapter1 Stage 1_0" to "Stage
        // 9_0" add level0001 to level0009, and "Stage 10_1" adds level0010. Each id is added once
        // with a 0 timerecord to keep both lists aligned. Since this runs after the record
        // comparison above, a new entry keeps 0 until a later clear reaches that comparison.
        if (CPlayerData.Instance.gamelevel == 1)
        {
            for (int i = 1; i < 10; i++)
            {
                if (Application.loadedLevelName.Equals("Chapter1 Stage " + i + "_0") && CPlayerData.Instance.finishquests.Contains("level000" + i) == false)
                {

                    CPlayerData.Instance.finishquests.Add("level000" + i);
                    CPlayerData.Instance.timerecord.Add(0);

                }
            }
            if (Application.loadedLevelName.Equals("Chapter1 Stage " + 10 + "_1")
                && CPlayerData.Instance.finishquests.Contains("level0010") == false)
            {
                CPlayerData.Instance.finishquests.Add("level0010");
                CPlayerData.Instance.timerecord.Add(0);
            }
        }
        else if (CPlayerData.Instance.gamelevel == 2)
        {
           
            // On gamelevel 2, chapter 2 scenes map to level0011–level0019 and level0020, and
            // chapter 3 scenes to level0021–level0029 and level0030, by the same rule.
            for (int i = 1; i < 10; i++)
            {
                if (Application.loadedLevelName.Equals("Chapter2 Stage " + i + "_0"))
                {
                    if (CPlayerData.Instance.finishquests.Contains("level001" + i) == false)
                    {
                        CPlayerData.Instance.finishquests.Add("level001" + i);
                        CPlayerData.Instance.timerecord.Add(0);
                    }
                }
                    
                else if (Application.loadedLevelName.Equals("Chapter3 Stage " + i + "_0")
                    && CPlayerData.Instance.finishquests.Contains("level002" + i) == false)
                {
                    CPlayerData.Instance.finishquests.Add("level002" + i);
                    CPlayerData.Instance.timerecord.Add(0);
                }
            }

            if (Application.loadedLevelName.Equals("Chapter2 Stage " + 10 + "_1"))
            {
                if (CPlayerData.Instance.finishquests.Contains("level0020") == false)
                {
                    CPlayerData.Instance.finishquests.Add("level0020");
                    CPlayerData.Instance.timerecord.Add(0);
                }
            }
            else if (Application.loadedLevelName.Equals("Chapter3 Stage " + 10 + "_1")
                && CPlayerData.Instance.finishquests.Contains("level0030") == false)
            {
                CPlayerData.Instance.finishquests.Add("level0030");
                CPlayerData.Instance.timerecord.Add(0);
            }

        }

        

        // Url_Popup opens at most once overall: isreview is set and saved the first time it is
        // shown.
        if (transform.parent.FindChild("Url_Popup") != null && !CGameSystemManager.Instance.isreview)
        {
            transform.parent.FindChild("Url_Popup").gameObject.SetActive(true);
            CGameSystemManager.Instance.isreview = true;
            CGameSystemManager.Instance.writePlayerData();
        }


       
        CGameSystemManager.Instance.writePlayerData();
    }

    void OnEnable()
    {
        // Re-enabling restarts the reveal from state 0 with a 1-second wait but does not pay
        // again.
        state = 0;
        timer = 1f;

       
        

    }

    void Update()
    {
        if (state == 0)
        {
            

            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
            }
            else
            {
                
                // The review and poll popups each open once, when StageSetting.ins asks for them
                // and the watched flag is unset; the flag is set before the popup is shown.
                if(StageSetting.ins != null && StageSetting.ins.showReview == true && StageSetting.IsWhatchedReview() == false){
                    if( GameObject.Find("UICamera/PopUpUI/Result/Url_Popup") != null ) {
                        StageSetting.WhatchedReview();
                        GameObject.Find("UICamera/PopUpUI/Result/Url_Popup").gameObject.SetActive( true );
                    }
                }
                
                if(StageSetting.ins != null && StageSetting.ins.showPoll == true && StageSetting.IsWhatchedPoll() == false){
                    if( GameObject.Find("UICamera/PopUpUI/Result/Poll_Popup") != null ) {
                        StageSetting.WhatchedPoll();
                        GameObject.Find("UICamera/PopUpUI/Result/Poll_Popup").gameObject.SetActive( true );
                    }
                }
                
                state = 1;
                timer = 0.1f;
                stage.gameObject.SetActive(true);

                string[] sceneparts = Application.loadedLevelName.Split('_');
                string[] stagename = sceneparts[0].Split(new string[] { "Stage " }, System.StringSplitOptions.None);
                int stage_int = int.Parse(stagename[1])-1;

                cloeargold = CGameSystemManager.Instance.getStageClearGold(sceneparts[0], CPlayerData.Instance.gamelevel);


                // Each kept column's CCountingAnimation receives its digit: 1230 sends 0, 3, 2 and
                // 1 to columns 1, 10, 100 and 1000 and hides the rest; only the lowest seven
                // digits are shown.
                for (int i = 1; i < 1000001; i *= 10)
                {
                    if (cloeargold / i > 0)
                    {
                        stage.FindChild(i.ToString()).GetComponent<CCountingAnimation>().resultcounting(((cloeargold / i) % 10));
                    }
                    else
                    {
                        for (int j = 0; j < 10; j++)
                        {
                            stage.FindChild(i.ToString()).FindChild(j.ToString()).gameObject.SetActive(false);
                        }
                    }
                }


            }
        }
        else if (state == 1)
        {
            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
            }
            else
            {
                state = 2;
                timer = 0.1f;
                quest.gameObject.SetActive(true);

                // On the quest path the reward digits animate and the optional Get object and the
                // Sound child are switched on.
                if (CPlayerData.Instance.questIndex.Length <= 0)
                {
                    for (int i = 1; i < 1000001; i *= 10)
                    {
                        if (reward / i > 0)
                        {
                            quest.FindChild(i.ToString()).GetComponent<CCountingAnimation>().resultcounting((reward / i) % 10);
                        }
                        else
                        {
                            for (int j = 0; j < 10; j++)
                            {
                                quest.FindChild(i.ToString()).FindChild(j.ToString()).gameObject.SetActive(false);
                            }
                        }
                    }

                    if (quest.FindChild("Get") != null)
                    {
                        quest.FindChild("Get").gameObject.SetActive(true);
                    }

                    quest.FindChild("Sound").gameObject.SetActive(true);


                }
                else
                {
                    // On the time path the optional time panel is shown instead, and reward is
                    // zeroed so the total below leaves it out.
                    if (time != null)
                    {
                        time.gameObject.SetActive(true);
                    }

                    quest.gameObject.SetActive(false);
                    reward = 0;
                    
                }
            }




        }
        else if (state == 2)
        {

            

            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
            }
            else
            {
                state = 3;
                timer = 0.1f;
                total.gameObject.SetActive(true);

                // addgold was zeroed in Start, which runs before the first Update, so unless set
                // again it adds nothing and the total shown matches what Start paid.
                _total = cloeargold + reward + CPlayerData.Instance.addgold;

                for (int i = 1; i < 1000001; i *= 10)
                {
                    if (_total / i > 0)
                    {
                        total.FindChild(i.ToString()).GetComponent<CCountingAnimation>().resultcounting((_total / i) % 10);
                    }
                    else
                    {
                       
                        for (int j = 0; j < 10; j++)
                        {
                           
                            total.FindChild(i.ToString()).FindChild(j.ToString()).gameObject.SetActive(false);
                        }
                    }

                }
                // For a total of 0 or less, every numbered digit child of every column is switched
                // off, so no digits are shown at all.
                if (_total <= 0)
                {
                    for (int i = 1; i < 1000001; i *= 10)
                    {
                        for (int j = 0; j < total.FindChild(i.ToString()).childCount; j++)
                        {

                            if (total.FindChild(i.ToString()))
                                {
                                    if (total.FindChild(i.ToString()).FindChild(j.ToString()))
                                    {
                                        total.FindChild(i.ToString()).FindChild(j.ToString()).gameObject.SetActive(false);
                                    }
                                }
                        }
                    }
                    if (total.FindChild("1"))
                    {
                        if (total.FindChild("1").FindChild("0"))
                        {
                            total.FindChild("1").FindChild("0").gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
