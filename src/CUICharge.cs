/*
 * Runs a three-tab shop panel reached through a lazily found singleton. The on…Tap methods open
 * the panel and switch on exactly one of the dia, gold and EX tab roots. Each popup method reads a
 * pack's caption and price from labels under Back and checks the player's dia or gold. It then
 * either opens the CPublicPopup confirmation, passing this component and a string matching a grant
 * method's name, or opens the shortage popup. The grant methods add their pack to CPlayerData and
 * persist it with writePlayerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUICharge : MonoBehaviour {
    /// <summary>
    /// Cached singleton; Start overwrites it with the component found at the fixed scene path.
    /// </summary>
    private static CUICharge _instance = null;

    public static CUICharge Instance
    {
        get
        {
            // Lookup order is the cache, then any loaded CUICharge, then the object at
            // UICamera/PopUpUI/Charge; if Find returns null there, the GetComponent call throws
            // NullReferenceException.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CUICharge)) as CUICharge;
                
                if (_instance == null)
                {
                    _instance = GameObject.Find("UICamera/PopUpUI/Charge").GetComponent<CUICharge>();
                }
            }
            return _instance;
        }
    }

	// Use this for initialization
    void Start()
    {
        _instance = GameObject.Find("UICamera/PopUpUI/Charge").GetComponent<CUICharge>();
    }

    public GameObject diaTap;
    public GameObject goldTap;
    public GameObject exTap;
   

    /// <summary>
    /// The parent, this object and its first child are all switched on so the panel is visible even
    /// if any of them was hidden; then only the dia tab is left on.
    /// </summary>
    public void onDiaTap()
    {
        
        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true); 
        diaTap.SetActive(true);
        goldTap.SetActive(false);
        exTap.SetActive(false);
    }

    public void onGoldTap()
    {
        
        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true);
        
        diaTap.SetActive(false);
        goldTap.SetActive(true);
        exTap.SetActive(false);
    }

    public void onExTap()
    {
        
        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true);
        diaTap.SetActive(false);
        goldTap.SetActive(false);
        exTap.SetActive(true);
    }


    

    public void popupdia20()
    {
        
        string prcstr = transform.FindChild("Back/DiaON/Labels/Good1").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/DiaON/Labels/Price1").GetComponent<UnityEngine.UI.Text>().text);
    }


    /// <summary>
    /// Forwards the SKU string unchanged to GarageInappManager.purchase.
    /// </summary>
    public void IapDia(string sku_id)
    {
        GarageInappManager.purchase(sku_id);
    }

    
    /// <summary>
    /// Shared by all popup methods: Good1 supplies the caption and Price1 the cost, which int.Parse
    /// needs as a plain integer ("1,000" throws FormatException). Gold packs are priced in dia, and
    /// the check uses &gt;=, so with a price of 20, balances of 20 or 30 dia open the confirmation
    /// with "gold1", while 10 dia calls setTextDia() for the shortage popup. The last argument is
    /// the translation of popup_0035.
    /// </summary>
    public void popupgold1()
    {
        
        string prcstr = transform.FindChild("Back/GoldON/Labels/Good1").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/GoldON/Labels/Price1").GetComponent<UnityEngine.UI.Text>().text);
        
        if (CPlayerData.Instance.dia >= prcint)
        {
            CPublicPopup.Instance.setTextDia(this, "gold1", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }

        else
        {
            CPublicPopup.Instance.setTextDia();        
        }
    }

    /// <summary>
    /// Grants 10000 gold; popupgold1 passes "gold1", matching this name, and writePlayerData
    /// persists the change.
    /// </summary>
    public void gold1()
    {
        CPlayerData.Instance.gold += 10000;
        CGameSystemManager.Instance.writePlayerData();
    }

    public void popupgold2()
    {
       
        string prcstr = transform.FindChild("Back/GoldON/Labels/Good2").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/GoldON/Labels/Price2").GetComponent<UnityEngine.UI.Text>().text);
        
        if (CPlayerData.Instance.dia >= prcint)
        {
           CPublicPopup.Instance.setTextDia(this, "gold2", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }
        else
        {
            CPublicPopup.Instance.setTextDia();
        }
    }

    /// <summary>
    /// Grants 40000 gold and persists it.
    /// </summary>
    public void gold2()
    {
        CPlayerData.Instance.gold += 40000;
        CGameSystemManager.Instance.writePlayerData();
    }

    public void popupgold3()
    {

        string prcstr = transform.FindChild("Back/GoldON/Labels/Good3").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/GoldON/Labels/Price3").GetComponent<UnityEngine.UI.Text>().text);
        
        if (CPlayerData.Instance.dia >= prcint)
        {
            CPublicPopup.Instance.setTextDia(this, "gold3", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }
        else
        {
            CPublicPopup.Instance.setTextDia();
        }
    }

    /// <summary>
    /// Grants 50000 gold and persists it.
    /// </summary>
    public void gold3()
    {
        CPlayerData.Instance.gold += 50000;
        CGameSystemManager.Instance.writePlayerData();
    }

    public void popupgold4()
    {

        string prcstr = transform.FindChild("Back/GoldON/Labels/Good4").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/GoldON/Labels/Price4").GetComponent<UnityEngine.UI.Text>().text);
        
        if (CPlayerData.Instance.dia >= prcint)
        {
            CPublicPopup.Instance.setTextDia(this, "gold4", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }
        else
        {
            CPublicPopup.Instance.setTextDia();
        }
    }

    /// <summary>
    /// Grants 100000 gold and persists it.
    /// </summary>
    public void gold4()
    {
        CPlayerData.Instance.gold += 100000;
        CGameSystemManager.Instance.writePlayerData();
    }

    /// <summary>
    /// The gacha packs are the only ones checked against gold, so they use setText and setTextGold
    /// instead of the dia variants.
    /// </summary>
    public void popupgacha1()
    {

        string prcstr = transform.FindChild("Back/EXON/Labels/Good1").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/EXON/Labels/Price1").GetComponent<UnityEngine.UI.Text>().text);
        
        if (CPlayerData.Instance.gold >= prcint)
        {
            CPublicPopup.Instance.setText(this, "gacha1", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }
        else
        {
            CPublicPopup.Instance.setTextGold();
        }
    }

    /// <summary>
    /// Adds one gachaticket and persists it.
    /// </summary>
    public void gacha1()
    {
        CPlayerData.Instance.gachaticket++;
        CGameSystemManager.Instance.writePlayerData();
    }



    public void popupgacha3()
    {

        string prcstr = transform.FindChild("Back/EXON/Labels/Good2").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/EXON/Labels/Price2").GetComponent<UnityEngine.UI.Text>().text);
        
        if (CPlayerData.Instance.gold >= prcint)
        {
            CPublicPopup.Instance.setText(this, "gacha3", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }
        else
        {
            CPublicPopup.Instance.setTextGold();
        }
    }

    /// <summary>
    /// Adds three gachatickets and persists them.
    /// </summary>
    public void gacha3()
    {
        CPlayerData.Instance.gachaticket += 3;
        CGameSystemManager.Instance.writePlayerData();
    }

    /// <summary>
    /// The ticket packs read the third and fourth EX labels but are priced in dia.
    /// </summary>
    public void popupticket()
    {

        string prcstr = transform.FindChild("Back/EXON/Labels/Good3").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/EXON/Labels/Price3").GetComponent<UnityEngine.UI.Text>().text);

        if (CPlayerData.Instance.dia >= prcint)
        {
            CPublicPopup.Instance.setTextDia(this, "ticket", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }
        else
        {
            CPublicPopup.Instance.setTextDia();
        }
    }

    /// <summary>
    /// Adds one to ticektcount and persists it.
    /// </summary>
    public void ticket()
    {
        CPlayerData.Instance.ticektcount++;
        CGameSystemManager.Instance.writePlayerData();
    }



    public void popupticket3()
    {

        string prcstr = transform.FindChild("Back/EXON/Labels/Good4").GetComponent<UnityEngine.UI.Text>().text;
        int prcint = int.Parse(transform.FindChild("Back/EXON/Labels/Price4").GetComponent<UnityEngine.UI.Text>().text);
        
        if (CPlayerData.Instance.dia >= prcint)
        {
            CPublicPopup.Instance.setTextDia(this, "ticket3", prcstr, prcint.ToString(), CTransLateSystemManager.Instance.getTransLation("popup_0035"));
        }
        else
        {
            CPublicPopup.Instance.setTextDia();
        }
    }
    /// <summary>
    /// Clears CPlayerData.ispause and does nothing else.
    /// </summary>
    public void unpause()
    {
        CPlayerData.Instance.ispause = false;
    }

    /// <summary>
    /// Adds 12 to ticektcount and persists it.
    /// </summary>
    public void ticket3()
    {
        CPlayerData.Instance.ticektcount += 12;
        CGameSystemManager.Instance.writePlayerData();
    }

}
