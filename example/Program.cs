using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the first scene, runs the player loop for the number of
/// frames given as the argument (default 300) and prints what the game did. Files are kept in
/// GAME_DATA_DIR, so a second run loads what the first saved.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		Scene.Setup();
		string save = Scene.DocumentsPath("Playerdata.dat");
		bool existed = File.Exists(save);
		Host.LoadFirstScene();
		Host.Frames(frames);

		CPlayerData pd = CPlayerData.Instance;
		Console.WriteLine("ran " + frames + " frames of scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Console.WriteLine("player data " + (existed ? "loaded from " : (File.Exists(save) ? "created at " : "not written to ")) + save);
		Console.WriteLine("  gold " + pd.gold + ", level " + pd.lv + ", hit points " + pd.playerHitPoint + "/" + pd.playerMaxHitPoint
			+ ", body " + CPrefabManager.Instance.BodyCode + ", weapon " + CPrefabManager.Instance.default_weapone.name);
		VolatileData vd = CUILoadingFromCDN.Instance.vd;
		Console.WriteLine("event tables fetched from " + CUILoadingFromCDN.Instance.url[0] + ": princess v" + vd.prinver + ", daily reward v" + vd.dailyver + ", notice v" + vd.noticever);
		CGameSystemManager gsm = CGameSystemManager.Instance;
		foreach (string t in new[] { "PrincessTable", "DailyRewardTable", "NoticeTable" })
			Console.WriteLine("  " + t + ".xml " + (File.Exists(Scene.DocumentsPath(t + ".xml")) ? "saved" : "missing"));
		Console.WriteLine("  rows: princess " + gsm.PrincesstableFile.Table.Rows.Length + ", daily reward " + gsm.DailyRewardtableFile.Table.Rows.Length + ", notice " + gsm.NoticeTableFile.Table.Rows.Length);
		CTransLateSystemManager tsm = CTransLateSystemManager.Instance;
		Console.WriteLine("language " + (tsm.laniso.Length > 0 ? tsm.laniso + (tsm.langauge.Length > 0 ? " (" + tsm.langauge + ")" : "") : "not chosen yet (the device's language comes only on Android; VolatileData.dat keeps \"ko\")"));
		Console.WriteLine(Host.Errors.Count + " errors logged");
		foreach (string e in Host.Errors) Console.WriteLine("  " + e);
		return 0;
	}
}
