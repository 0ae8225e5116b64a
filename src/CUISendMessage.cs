/*
 * Chat send box, found through a cached scene lookup. It sends the typed text plus a newline to
 * all clients through the Player object's PhotonView RPC reciveChatMessage, then clears the field;
 * empty text is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUISendMessage : MonoBehaviour {
	private static CUISendMessage _instance;
	public static CUISendMessage Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(CUISendMessage)) as CUISendMessage;
			}
			return _instance;
		}
	}

	public Text _outputText;
	public InputField _inputText;

	public void send() {
		if(_inputText.text.Length < 1 || GameObject.Find("Player") == null) {
			return;
		}
		GameObject.Find("Player").GetComponent<PhotonView>().RPC("reciveChatMessage", PhotonTargets.All, _inputText.text + "\n");
		_inputText.text = string.Empty;
	}
}
