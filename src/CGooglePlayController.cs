using System;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GoogleMobileAds.Api;

/// <summary>
/// Google Play Games sign-in, the cloud copy of Playerdata.dat as one saved game, leaderboards,
/// achievements and the AdMob banner.
/// </summary>
public class CGooglePlayController : MonoBehaviour {
	public string savedgamename = "Playerdata";
	public string bannerid = "ca-app-pub-3940256099942544/6300978111";

	BannerView banner;

	static CGooglePlayController _instance;
	public static CGooglePlayController Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(CGooglePlayController)) as CGooglePlayController;
				if(_instance == null) {
					GameObject container = new GameObject("GooglePlayController");
					_instance = container.AddComponent<CGooglePlayController>();
				}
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

	public void Init() {
		if(PlayGamesPlatform.Instance.IsAuthenticated()) {
			return;
		}
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Instance.Authenticate((bool success) => {
			Debug.Log("CGooglePlayController: sign-in " + (success ? "ok" : "failed"));
		});
	}

	#region cloud save
	/// <summary>
	/// Writes the player file, then uploads it; an existing cloud save is overwritten only after
	/// the player confirms.
	/// </summary>
	public void SaveToCloud() {
		CGameSystemManager.Instance.writePlayerData();
		openSavedGame((SavedGameRequestStatus status, ISavedGameMetadata game) => {
			if(status != SavedGameRequestStatus.Success) {
				Debug.Log("CGooglePlayController: open for save failed " + status);
				return;
			}
			if(string.IsNullOrEmpty(game.Description)) {
				saveGame(game);
			}
			else {
				CPublicPopup.Instance.setTextsave(this, "saveGame", game);
			}
		});
	}

	/// <summary>
	/// Uploads the player file as it is on disk, without asking; the callers write it just before.
	/// </summary>
	public void AutoSaveToCloud() {
		if(!PlayGamesPlatform.Instance.IsAuthenticated()) {
			Debug.Log("CGooglePlayController: not signed in, auto save skipped");
			return;
		}
		openSavedGame((SavedGameRequestStatus status, ISavedGameMetadata game) => {
			if(status != SavedGameRequestStatus.Success) {
				Debug.Log("CGooglePlayController: open for auto save failed " + status);
				return;
			}
			saveGame(game);
		});
	}

	/// <summary>
	/// Asks before replacing the local data; the cloud data is read only after the player confirms.
	/// </summary>
	public void LoadFromCloud() {
		openSavedGame((SavedGameRequestStatus status, ISavedGameMetadata game) => {
			if(status != SavedGameRequestStatus.Success) {
				Debug.Log("CGooglePlayController: open for load failed " + status);
				return;
			}
			if(string.IsNullOrEmpty(game.Description)) {
				Debug.Log("CGooglePlayController: no cloud save");
				return;
			}
			CPublicPopup.Instance.setTextload(this, "loadGame", game);
		});
	}

	void openSavedGame(Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(savedgamename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, callback);
	}

	/// <summary>
	/// The save time goes into the saved game's description and into VolatileData.dat, where the
	/// lobby's last-save label reads it.
	/// </summary>
	void saveGame(ISavedGameMetadata game) {
		string data = CGameSystemManager.Instance.readStringFromFile("Playerdata.dat");
		if(data == null) {
			Debug.Log("CGooglePlayController: no Playerdata.dat to save");
			return;
		}
		string savedtime = DateTime.Now.ToString("yyyy.MM.dd HH:mm");
		SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().WithUpdatedDescription(savedtime).Build();
		PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, update, Encoding.UTF8.GetBytes(data), (SavedGameRequestStatus status, ISavedGameMetadata saved) => {
			if(status != SavedGameRequestStatus.Success) {
				Debug.Log("CGooglePlayController: save failed " + status);
				return;
			}
			CUILoadingFromCDN.Instance.vd.savedtime = savedtime;
			CUILoadingFromCDN.Instance.write();
		});
	}

	/// <summary>
	/// writeFileData makes CGameSystemManager run setting() again on a later frame, which reads the
	/// new file into CPlayerData.
	/// </summary>
	void loadGame(ISavedGameMetadata game) {
		PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (SavedGameRequestStatus status, byte[] bytes) => {
			if(status != SavedGameRequestStatus.Success || bytes == null || bytes.Length == 0) {
				Debug.Log("CGooglePlayController: load failed " + status);
				return;
			}
			CGameSystemManager.Instance.writeFileData("Playerdata.dat", Encoding.UTF8.GetString(bytes));
			CUILoadingFromCDN.Instance.vd.savedtime = game.Description;
			CUILoadingFromCDN.Instance.write();
		});
	}
	#endregion

	#region leaderboard, achievement
	public void showLeaderBoard() {
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}

	public void ShowAchievement() {
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	/// <summary>
	/// The score is the lap time in milliseconds.
	/// </summary>
	public void posLeaderBoardT(long score, string leaderboardId) {
		PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, (bool success) => {
			Debug.Log("CGooglePlayController: score " + score + " to " + leaderboardId + (success ? " posted" : " not posted"));
		});
	}

	public void unLockAchievement(string id) {
		PlayGamesPlatform.Instance.ReportProgress(id, 100.0, (bool success) => {
			Debug.Log("CGooglePlayController: achievement " + id + (success ? " unlocked" : " not unlocked"));
		});
	}
	#endregion

	#region admob
	public void showAdMobBanner() {
		if(banner == null) {
			banner = new BannerView(bannerid, AdSize.SmartBanner, AdPosition.Bottom);
			banner.LoadAd(new AdRequest.Builder().Build());
		}
		banner.Show();
	}

	public void hideAdMobBanner() {
		if(banner != null) {
			banner.Hide();
		}
	}
	#endregion
}
