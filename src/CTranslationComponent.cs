/*
 * Fills a UI Text and/or a TextMesh on this object with the translation for _LabelMark, turning
 * literal \n sequences into line breaks and keeping the existing text when the translation is
 * empty. The label is filled on enable and at Start. It is filled again whenever the manager's
 * language code differs from the one last applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTranslationComponent : MonoBehaviour
{

	public string _LabelMark;

	//Oject Elements
	private Text _text;
	private TextMesh _textmesh;

	//Language Variables
	private string langague = "en";

	// Use this for initialization
	void  Start ()
	{
		//Get Elements
		if(GetComponent<Text>() != null)
			_text = GetComponent<Text>();
		if(GetComponent<TextMesh>() != null)
			_textmesh = GetComponent<TextMesh>();

		//Get means
		string tans =  CTransLateSystemManager.Instance.getTransLation(_LabelMark).Replace("\\n", "\n");
				
		if (tans.Length > 0) {
			//Change Label
			if(_text!=null)
				_text.text = tans;
			if(_textmesh!=null)
				_textmesh.text = tans;
		}
	}
	
	// Update is called once per frame
	void  Update ()
	{
		// A 'chaptername' label is rewritten every frame from the stage-name key for the prefix of
		// the main start button's properties and the current game level.
		if(_LabelMark.Equals("chaptername"))
		{
			string[] stageparts = transform.root.FindChild("HUD/Buttons/main start").GetComponent<CInGameButtons>().properties.Split('_');

			_text.text = CTransLateSystemManager.Instance.getTransLation(CGameSystemManager.Instance.getStageName(stageparts[0], CPlayerData.Instance.gamelevel));
		}

		if(CTransLateSystemManager.Instance == null) return;

		if(!CTransLateSystemManager.Instance.laniso.Equals(langague))
		{
			change(_LabelMark);
			// Storing the applied code stops the refresh from repeating each frame.
			langague = CTransLateSystemManager.Instance.laniso;
		}
	}

	public void change(string idx)
	{
		//Get Elements
		if(GetComponent<Text>() != null)
			_text = GetComponent<Text>();
		if(GetComponent<TextMesh>() != null)
			_textmesh = GetComponent<TextMesh>();
		
		//Get means
		string tans =  CTransLateSystemManager.Instance.getTransLation(_LabelMark).Replace("\\n", "\n");
		
		if (tans.Length > 0) {
			//Change Label
			if(_text!=null)
				_text.text = tans;
			if(_textmesh!=null)
				_textmesh.text = tans;
		}
	}

	void OnEnable()
	{
		//Get Elements
		if(GetComponent<Text>() != null)
			_text = GetComponent<Text>();
		if(GetComponent<TextMesh>() != null)
			_textmesh = GetComponent<TextMesh>();

		if(CTransLateSystemManager.Instance == null) return;
		
		//Get means
		string tans =  CTransLateSystemManager.Instance.getTransLation(_LabelMark).Replace("\\n", "\n");
		
		if (tans.Length > 0) {
			//Change Label
			if(_text!=null)
				_text.text = tans;
			if(_textmesh!=null)
				_textmesh.text = tans;
		}
		
		// Recording the language here keeps Update from translating again right after enable.
		langague = CTransLateSystemManager.Instance.laniso;
	}

}
