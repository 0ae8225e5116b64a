using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the installed package names the player file saves under "install". Instance is null when
/// the scene has none.
/// </summary>
public class AD_CPI_CDN : MonoBehaviour {
	public List<string> installedpackage = new List<string>();

	static AD_CPI_CDN _instance;
	public static AD_CPI_CDN Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(AD_CPI_CDN)) as AD_CPI_CDN;
			}
			return _instance;
		}
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy() {
		if(_instance == this) {
			_instance = null;
		}
	}
}
