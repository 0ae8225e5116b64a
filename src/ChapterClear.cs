/*
 * When use is set, reads the chapter number from nextscene. If that chapter is past the saved
 * progress, it stores chapter minus one in clearchapter and resets clearstage to 0. It then
 * unlocks the Google Play achievement for the new value.
 */
using UnityEngine;

public class ChapterClear : MonoBehaviour {
	public bool use;
	public string nextscene;
	// Use this for initialization
	void Start () {
		if (use) {
			string[] sceneparts = nextscene.Split('_');
			// For "Chapter3 Stage 1_0", the splits give "Chapter3 Stage 1", then "Chapter3", then
			// "3", so clearchapter becomes 2 if it was lower.
			string[] stageparts = sceneparts[0].Split(new string[]{" Stage "}, System.StringSplitOptions.None);
			string[] chapterparts = stageparts[0].Split(new string[]{"Chapter"}, System.StringSplitOptions.None);
			if(CPlayerData.Instance.clearchapter < int.Parse(chapterparts[1])-1)
			{
				CPlayerData.Instance.clearchapter = int.Parse(chapterparts[1])-1;
				CPlayerData.Instance.clearstage = 0;

				// Only the values 0 to 3 unlock an achievement.
				switch(CPlayerData.Instance.clearchapter)
				{
					case 0:
						SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_CHAPTER_1");
						break;

					case 1:
						SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_CHAPTER_2");
						break;

					case 2:
						SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_CHAPTER_3");
						break;

					case 3:
						SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_CHAPTER_4");
						break;
				}
			}
		}
	}
}
