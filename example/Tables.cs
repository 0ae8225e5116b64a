/*
 * Fills the table fields of the game system manager, the translation manager and the CDN loader,
 * one asset per field, loaded from Resources under Tables/. Scene.Prefabs calls it once all three
 * components exist. Resources.Load returns null when no asset of the requested type is at a path,
 * so a missing table leaves its field null instead of failing here.
 */
using UnityEngine;

public static class Tables {
	public static void Assign(CGameSystemManager gsm, CTransLateSystemManager tsm, CUILoadingFromCDN cdn) {
		gsm.QuestFile = Resources.Load<QuestTableFile>("Tables/QuestTable");
		gsm.StatusFile = Resources.Load<PlayerStatusTableFile>("Tables/PlayerStatusTable");
		gsm.WeaponFile = Resources.Load<WeaponTableFile>("Tables/WeaponTable");
		gsm.ShopFile = Resources.Load<StageShopTableFile>("Tables/StageShopTable");
		gsm.DefaultFile = Resources.Load<DefaultTableFile>("Tables/DefaultTable");
		// The four gacha fields share the GachaTable type and differ only by path.
		gsm.GachaFile = Resources.Load<GachaTable>("Tables/GachaTable");
		gsm.Gacha_GoldFile = Resources.Load<GachaTable>("Tables/GachaTable_Gold");
		gsm.ArmorGachaFile = Resources.Load<GachaTable>("Tables/GachaTable_Armor");
		gsm.ArmorGachaGoldFile = Resources.Load<GachaTable>("Tables/GachaTable_ArmorGold");
		// Stage tables form an array in path order: index 0 is StageTable_0, index 2 is
		// StageTable_2.
		gsm.StageFile = new StageTableFile[] {
			Resources.Load<StageTableFile>("Tables/StageTable_0"),
			Resources.Load<StageTableFile>("Tables/StageTable_1"),
			Resources.Load<StageTableFile>("Tables/StageTable_2")
		};
		gsm.TrainningFile = Resources.Load<TrainningTableFile>("Tables/TrainningTable");
		gsm.MonsterFile = Resources.Load<MonsterTableFile>("Tables/MonsterTable");
		gsm.StrengthFile = Resources.Load<StrengthTableFile>("Tables/StrengthTable");
		gsm.HeroNoteFile = Resources.Load<HeroNoteTableFile>("Tables/HeroNoteTable");
		gsm.QuestItemFile = Resources.Load<QuestItemTextFile>("Tables/QuestItemText");
		gsm.TimetableFile = Resources.Load<TimeTableFile>("Tables/TimeTable");
		gsm.PrincesstableFile = Resources.Load<PrincessTableFile>("Tables/PrincessTable");
		gsm.DailyRewardtableFile = Resources.Load<DailyRewardTableFile>("Tables/DailyRewardTable");
		gsm.NoticeTableFile = Resources.Load<NoticeTableFile>("Tables/NoticeTable");
		gsm.LeaderBoardFile = Resources.Load<LeaderBoardTableFile>("Tables/LeaderBoardTable");
		gsm.PrincessLeaderBoardFile = Resources.Load<PrincessLeaderBoardTableFile>("Tables/PrincessLeaderBoardTable");
		gsm.amorTableFile = Resources.Load<AmorTableFile>("Tables/AmorTable");
		gsm.petTableFile = Resources.Load<PetTableFile>("Tables/PetTable");
		gsm.PotionTableFile = Resources.Load<PotionTableFile>("Tables/PotionTable");
		gsm.HeroNoteAchivement = Resources.Load<HeroNoteAchivement>("Tables/HeroNoteAchivement");
		gsm.StageLevelTableFile = Resources.Load<StageLevelTableFile>("Tables/StageLevelTable");

		// All four translation fields are TranslationTableFile assets, for the main text, loading,
		// shop and hospital.
		tsm.TranslationFile = Resources.Load<TranslationTableFile>("Tables/TranslationTable");
		tsm.LoadingFile = Resources.Load<TranslationTableFile>("Tables/TranslationTable_Loading");
		tsm.Shop = Resources.Load<TranslationTableFile>("Tables/TranslationTable_Shop");
		tsm.Hospital = Resources.Load<TranslationTableFile>("Tables/TranslationTable_Hospital");

		cdn.CDNTable = Resources.Load<CDNTableFile>("Tables/CDNTable");
	}
}
