// Stand-in for Stan's Assets Android Native: SA.Common.Pattern.Singleton<T> and GooglePlayManager (keeps what was unlocked and submitted).
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T Instance {
			get {
				if (_instance == null) {
					_instance = Object.FindObjectOfType<T>();
					if (_instance == null) {
						GameObject go = new GameObject(typeof(T).FullName);
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<T>();
					}
				}
				return _instance;
			}
		}
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public List<string> unlockedAchievements = new List<string>();
	public List<KeyValuePair<string, long>> submittedScores = new List<KeyValuePair<string, long>>();

	/// <summary>
	/// Nothing reaches Google Play here: the id is only remembered in unlockedAchievements and
	/// logged, and scores are only added to submittedScores.
	/// </summary>
	public void UnlockAchievementById(string achievementId)
	{
		if (!unlockedAchievements.Contains(achievementId)) unlockedAchievements.Add(achievementId);
		Debug.Log("GooglePlayManager: UnlockAchievementById(" + achievementId + ")");
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		submittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		Debug.Log("GooglePlayManager: SubmitScoreById(" + leaderboardId + ", " + score + ")");
	}
}
