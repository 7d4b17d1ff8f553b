/// <summary>
/// Copies every row array of a SerializableSet into the static lookup dictionary of the matching
/// sheet class, so that each sheet's Get can later find a row by key. Deserialize goes through the
/// tables one after another. For each, it reads the sheet's dictionary through GetDictionary and
/// adds every row under the field that serves as that table's key. The dictionaries are static, so
/// they are shared state for the whole program. Deserialize must therefore run before any Get call
/// on these sheets, or the lookups find no entry and throw. Rows are added, never replaced, so each
/// key may appear once per table.
/// </summary>
public class Deserializer
{
    /// <summary>
    /// Fills the tables in the order written. If any Add throws, because a key repeats within one
    /// array or is already present from an earlier call, the method stops there: the tables before
    /// it stay filled and the rest stay as they were. A null array makes its Length read throw a
    /// NullReferenceException with the same partial result. Calling this a second time on the same
    /// dictionaries without emptying them first throws on the first row whose key is already
    /// present.
    /// </summary>
    public static void Deserialize(SerializableSet set)
    {
		// imax caches the array length, and an empty array skips the loop and leaves that
		// dictionary as it was. Every loop below has this shape and differs only in the source
		// array, the target sheet and the key field.
		for (int i = 0, imax = set.WaveTemplateNew30ss.Length; i < imax; i ++)
		{
			// Dictionary.Add throws ArgumentException on a key already present. Rows with IDs 5
			// and 6 both land in the dictionary, but a second row with ID 5 stops the whole method
			// at that row.
			WaveTemplateNew30sSheet.GetDictionary().Add(set.WaveTemplateNew30ss[i].ID, set.WaveTemplateNew30ss[i]);
		}
		for (int i = 0, imax = set.DeviceUpgradeFakeinfos.Length; i < imax; i ++)
		{
			DeviceUpgradeFakeinfoSheet.GetDictionary().Add(set.DeviceUpgradeFakeinfos[i].ID, set.DeviceUpgradeFakeinfos[i]);
		}
		for (int i = 0, imax = set.WaveInfos.Length; i < imax; i ++)
		{
			WaveInfoSheet.GetDictionary().Add(set.WaveInfos[i].ID, set.WaveInfos[i]);
		}
		for (int i = 0, imax = set.WaveTemplateInfos.Length; i < imax; i ++)
		{
			// Keyed by WaveID, not ID, so lookups into this table must pass the WaveID value.
			WaveTemplateInfoSheet.GetDictionary().Add(set.WaveTemplateInfos[i].WaveID, set.WaveTemplateInfos[i]);
		}
		for (int i = 0, imax = set.BombardingLevelInfos.Length; i < imax; i ++)
		{
			// Keyed by difficult, one row per value; a repeated difficult makes the second Add
			// throw.
			BombardingLevelInfoSheet.GetDictionary().Add(set.BombardingLevelInfos[i].difficult, set.BombardingLevelInfos[i]);
		}
		for (int i = 0, imax = set.ProtectionLevelInfos.Length; i < imax; i ++)
		{
			// ProtectionLevelInfoSheet.Get looks rows up by difficult, the same field used as the
			// key here.
			ProtectionLevelInfoSheet.GetDictionary().Add(set.ProtectionLevelInfos[i].difficult, set.ProtectionLevelInfos[i]);
		}
		for (int i = 0, imax = set.LeaderboardFakeDatas.Length; i < imax; i ++)
		{
			// The three leaderboard tables use different key fields, type, increaseType and No,
			// and each must be unique within its own array.
			LeaderboardFakeDataSheet.GetDictionary().Add(set.LeaderboardFakeDatas[i].type, set.LeaderboardFakeDatas[i]);
		}
		for (int i = 0, imax = set.LeaderboardFakeSystems.Length; i < imax; i ++)
		{
			LeaderboardFakeSystemSheet.GetDictionary().Add(set.LeaderboardFakeSystems[i].increaseType, set.LeaderboardFakeSystems[i]);
		}
		for (int i = 0, imax = set.LeaderboardFakeUserDatas.Length; i < imax; i ++)
		{
			LeaderboardFakeUserDataSheet.GetDictionary().Add(set.LeaderboardFakeUserDatas[i].No, set.LeaderboardFakeUserDatas[i]);
		}
		for (int i = 0, imax = set.ShopOfferInitInfos.Length; i < imax; i ++)
		{
			// The two shop offer tables are keyed by the lowercase id field.
			ShopOfferInitInfoSheet.GetDictionary().Add(set.ShopOfferInitInfos[i].id, set.ShopOfferInitInfos[i]);
		}
		for (int i = 0, imax = set.ShopSupplyOfferInitInfos.Length; i < imax; i ++)
		{
			ShopSupplyOfferInitInfoSheet.GetDictionary().Add(set.ShopSupplyOfferInitInfos[i].id, set.ShopSupplyOfferInitInfos[i]);
		}
		for (int i = 0, imax = set.DailyRewards.Length; i < imax; i ++)
		{
			// Keyed by numberOfMonth, so the array may hold at most one row for each value.
			DailyRewardSheet.GetDictionary().Add(set.DailyRewards[i].numberOfMonth, set.DailyRewards[i]);
		}
		for (int i = 0, imax = set.SlotInfos.Length; i < imax; i ++)
		{
			SlotInfoSheet.GetDictionary().Add(set.SlotInfos[i].slotID, set.SlotInfos[i]);
		}
		for (int i = 0, imax = set.BoostInfos.Length; i < imax; i ++)
		{
			// Keyed by numberOrder, the same field that PilotRankSheet, QuestSheet and the shop
			// sheets below pass to Get.
			BoostInfoSheet.GetDictionary().Add(set.BoostInfos[i].numberOrder, set.BoostInfos[i]);
		}
		for (int i = 0, imax = set.EnergyInfos.Length; i < imax; i ++)
		{
			// Energy and the three GameUnitToUpgrade tables are keyed by level.
			EnergyInfoSheet.GetDictionary().Add(set.EnergyInfos[i].level, set.EnergyInfos[i]);
		}
		for (int i = 0, imax = set.GameUnitToUpgradeWingmans.Length; i < imax; i ++)
		{
			GameUnitToUpgradeWingmanSheet.GetDictionary().Add(set.GameUnitToUpgradeWingmans[i].level, set.GameUnitToUpgradeWingmans[i]);
		}
		for (int i = 0, imax = set.GameUnitToUpgradeAircrafts.Length; i < imax; i ++)
		{
			GameUnitToUpgradeAircraftSheet.GetDictionary().Add(set.GameUnitToUpgradeAircrafts[i].level, set.GameUnitToUpgradeAircrafts[i]);
		}
		for (int i = 0, imax = set.GameUnitToUpgradeDevices.Length; i < imax; i ++)
		{
			GameUnitToUpgradeDeviceSheet.GetDictionary().Add(set.GameUnitToUpgradeDevices[i].level, set.GameUnitToUpgradeDevices[i]);
		}
		for (int i = 0, imax = set.EnemysInfoEasys.Length; i < imax; i ++)
		{
			// The three enemy tables fill separate dictionaries, so one ID may appear once in each
			// without a clash.
			EnemysInfoEasySheet.GetDictionary().Add(set.EnemysInfoEasys[i].ID, set.EnemysInfoEasys[i]);
		}
		for (int i = 0, imax = set.EnemysInfoNormals.Length; i < imax; i ++)
		{
			EnemysInfoNormalSheet.GetDictionary().Add(set.EnemysInfoNormals[i].ID, set.EnemysInfoNormals[i]);
		}
		for (int i = 0, imax = set.EnemysInfoHards.Length; i < imax; i ++)
		{
			EnemysInfoHardSheet.GetDictionary().Add(set.EnemysInfoHards[i].ID, set.EnemysInfoHards[i]);
		}
		for (int i = 0, imax = set.ChapterInits.Length; i < imax; i ++)
		{
			// Keyed by chapterNumber; SupplyAdsMechanim below uses a field named chapter instead.
			ChapterInitSheet.GetDictionary().Add(set.ChapterInits[i].chapterNumber, set.ChapterInits[i]);
		}
		for (int i = 0, imax = set.LevelPowers.Length; i < imax; i ++)
		{
			LevelPowerSheet.GetDictionary().Add(set.LevelPowers[i].level, set.LevelPowers[i]);
		}
		for (int i = 0, imax = set.PilotRanks.Length; i < imax; i ++)
		{
			// PilotRankSheet.Get(n) reads back the row added here whose numberOrder is n. A row
			// with numberOrder 3 answers Get(3), while Get(7) throws if no such row was loaded.
			PilotRankSheet.GetDictionary().Add(set.PilotRanks[i].numberOrder, set.PilotRanks[i]);
		}
		for (int i = 0, imax = set.LevelRewards.Length; i < imax; i ++)
		{
			LevelRewardSheet.GetDictionary().Add(set.LevelRewards[i].level, set.LevelRewards[i]);
		}
		for (int i = 0, imax = set.XmasEventInfos.Length; i < imax; i ++)
		{
			XmasEventInfoSheet.GetDictionary().Add(set.XmasEventInfos[i].id, set.XmasEventInfos[i]);
		}
		for (int i = 0, imax = set.XmasEventRewards.Length; i < imax; i ++)
		{
			// Keyed by missionKind, so each value of that field maps to one row.
			XmasEventRewardSheet.GetDictionary().Add(set.XmasEventRewards[i].missionKind, set.XmasEventRewards[i]);
		}
		for (int i = 0, imax = set.Quests.Length; i < imax; i ++)
		{
			// QuestSheet.Get also takes numberOrder, so the key added here is exactly what its
			// callers pass.
			QuestSheet.GetDictionary().Add(set.Quests[i].numberOrder, set.Quests[i]);
		}
		for (int i = 0, imax = set.ShopGems.Length; i < imax; i ++)
		{
			ShopGemSheet.GetDictionary().Add(set.ShopGems[i].numberOrder, set.ShopGems[i]);
		}
		for (int i = 0, imax = set.ShopXmasEvents.Length; i < imax; i ++)
		{
			ShopXmasEventSheet.GetDictionary().Add(set.ShopXmasEvents[i].ID, set.ShopXmasEvents[i]);
		}
		for (int i = 0, imax = set.ShopContainers.Length; i < imax; i ++)
		{
			// Rows added here are later reached through ShopContainerSheet.Get(numberOrder).
			ShopContainerSheet.GetDictionary().Add(set.ShopContainers[i].numberOrder, set.ShopContainers[i]);
		}
		for (int i = 0, imax = set.ShopGolds.Length; i < imax; i ++)
		{
			ShopGoldSheet.GetDictionary().Add(set.ShopGolds[i].numberOrder, set.ShopGolds[i]);
		}
		for (int i = 0, imax = set.ShopModules.Length; i < imax; i ++)
		{
			// ShopModuleSheet rows, keyed by numberOrder and returned by ShopModuleSheet.Get.
			ShopModuleSheet.GetDictionary().Add(set.ShopModules[i].numberOrder, set.ShopModules[i]);
		}
		for (int i = 0, imax = set.SupplyAdsMechanims.Length; i < imax; i ++)
		{
			SupplyAdsMechanimSheet.GetDictionary().Add(set.SupplyAdsMechanims[i].chapter, set.SupplyAdsMechanims[i]);
		}
		for (int i = 0, imax = set.DeviceUpgradeInfos.Length; i < imax; i ++)
		{
			DeviceUpgradeInfoSheet.GetDictionary().Add(set.DeviceUpgradeInfos[i].ID, set.DeviceUpgradeInfos[i]);
		}
		for (int i = 0, imax = set.DeviceInfoInits.Length; i < imax; i ++)
		{
			// The device, wingman and aircraft init tables are keyed by idByInteger rather than by
			// an ID field.
			DeviceInfoInitSheet.GetDictionary().Add(set.DeviceInfoInits[i].idByInteger, set.DeviceInfoInits[i]);
		}
		for (int i = 0, imax = set.WingmanUpgradeInfos.Length; i < imax; i ++)
		{
			WingmanUpgradeInfoSheet.GetDictionary().Add(set.WingmanUpgradeInfos[i].level, set.WingmanUpgradeInfos[i]);
		}
		for (int i = 0, imax = set.WingmanInfoInits.Length; i < imax; i ++)
		{
			WingmanInfoInitSheet.GetDictionary().Add(set.WingmanInfoInits[i].idByInteger, set.WingmanInfoInits[i]);
		}
		for (int i = 0, imax = set.AircraftInfoInits.Length; i < imax; i ++)
		{
			AircraftInfoInitSheet.GetDictionary().Add(set.AircraftInfoInits[i].idByInteger, set.AircraftInfoInits[i]);
		}
		for (int i = 0, imax = set.WingmanUpgradeinfofakes.Length; i < imax; i ++)
		{
			WingmanUpgradeinfofakeSheet.GetDictionary().Add(set.WingmanUpgradeinfofakes[i].level, set.WingmanUpgradeinfofakes[i]);
		}
		// Each remaining table is keyed by level, the same field the sheet's own Get takes. For
		// example, MartinB57Canberra rows with levels 1 to 10 become reachable as Get(1) through
		// Get(10).
		for (int i = 0, imax = set.BoeingP26PeashooterAircrafts.Length; i < imax; i ++)
		{
			BoeingP26PeashooterAircraftSheet.GetDictionary().Add(set.BoeingP26PeashooterAircrafts[i].level, set.BoeingP26PeashooterAircrafts[i]);
		}
		for (int i = 0, imax = set.GrummanF4FWildcats.Length; i < imax; i ++)
		{
			GrummanF4FWildcatSheet.GetDictionary().Add(set.GrummanF4FWildcats[i].level, set.GrummanF4FWildcats[i]);
		}
		for (int i = 0, imax = set.GrummanF3Fs.Length; i < imax; i ++)
		{
			GrummanF3FSheet.GetDictionary().Add(set.GrummanF3Fs[i].level, set.GrummanF3Fs[i]);
		}
		for (int i = 0, imax = set.AradoAr195s.Length; i < imax; i ++)
		{
			AradoAr195Sheet.GetDictionary().Add(set.AradoAr195s[i].level, set.AradoAr195s[i]);
		}
		for (int i = 0, imax = set.ArsenalDelanne10s.Length; i < imax; i ++)
		{
			ArsenalDelanne10Sheet.GetDictionary().Add(set.ArsenalDelanne10s[i].level, set.ArsenalDelanne10s[i]);
		}
		for (int i = 0, imax = set.GrummanF6FHellcats.Length; i < imax; i ++)
		{
			GrummanF6FHellcatSheet.GetDictionary().Add(set.GrummanF6FHellcats[i].level, set.GrummanF6FHellcats[i]);
		}
		for (int i = 0, imax = set.GrummanF9FCougars.Length; i < imax; i ++)
		{
			GrummanF9FCougarSheet.GetDictionary().Add(set.GrummanF9FCougars[i].level, set.GrummanF9FCougars[i]);
		}
		for (int i = 0, imax = set.LockheedP38Lightnings.Length; i < imax; i ++)
		{
			LockheedP38LightningSheet.GetDictionary().Add(set.LockheedP38Lightnings[i].level, set.LockheedP38Lightnings[i]);
		}
		for (int i = 0, imax = set.B17EFlyingFortresss.Length; i < imax; i ++)
		{
			B17EFlyingFortressSheet.GetDictionary().Add(set.B17EFlyingFortresss[i].level, set.B17EFlyingFortresss[i]);
		}
		for (int i = 0, imax = set.NakajimaKi43s.Length; i < imax; i ++)
		{
			// NakajimaKi43Sheet.GetDictionary returns the static dictionary itself, so this Add
			// changes what NakajimaKi43Sheet.Get sees.
			NakajimaKi43Sheet.GetDictionary().Add(set.NakajimaKi43s[i].level, set.NakajimaKi43s[i]);
		}
		for (int i = 0, imax = set.MartinB10s.Length; i < imax; i ++)
		{
			MartinB10Sheet.GetDictionary().Add(set.MartinB10s[i].level, set.MartinB10s[i]);
		}
		for (int i = 0, imax = set.MartinB57Canberras.Length; i < imax; i ++)
		{
			MartinB57CanberraSheet.GetDictionary().Add(set.MartinB57Canberras[i].level, set.MartinB57Canberras[i]);
		}
		for (int i = 0, imax = set.BristolBeaufighters.Length; i < imax; i ++)
		{
			BristolBeaufighterSheet.GetDictionary().Add(set.BristolBeaufighters[i].level, set.BristolBeaufighters[i]);
		}
		for (int i = 0, imax = set.CurtissP36Hawks.Length; i < imax; i ++)
		{
			CurtissP36HawkSheet.GetDictionary().Add(set.CurtissP36Hawks[i].level, set.CurtissP36Hawks[i]);
		}
		for (int i = 0, imax = set.F86F25Sabres.Length; i < imax; i ++)
		{
			F86F25SabreSheet.GetDictionary().Add(set.F86F25Sabres[i].level, set.F86F25Sabres[i]);
		}
		for (int i = 0, imax = set.DouglasB18Bolos.Length; i < imax; i ++)
		{
			DouglasB18BoloSheet.GetDictionary().Add(set.DouglasB18Bolos[i].level, set.DouglasB18Bolos[i]);
		}
		for (int i = 0, imax = set.B25Mitchells.Length; i < imax; i ++)
		{
			B25MitchellSheet.GetDictionary().Add(set.B25Mitchells[i].level, set.B25Mitchells[i]);
		}
		for (int i = 0, imax = set.P51Mustangs.Length; i < imax; i ++)
		{
			// P51MustangSheet, P61BlackWidowSheet and P82TwinMustangSheet are filled by the same
			// level-keyed pattern.
			P51MustangSheet.GetDictionary().Add(set.P51Mustangs[i].level, set.P51Mustangs[i]);
		}
		for (int i = 0, imax = set.P61BlackWidows.Length; i < imax; i ++)
		{
			P61BlackWidowSheet.GetDictionary().Add(set.P61BlackWidows[i].level, set.P61BlackWidows[i]);
		}
		for (int i = 0, imax = set.XP55Ascenders.Length; i < imax; i ++)
		{
			XP55AscenderSheet.GetDictionary().Add(set.XP55Ascenders[i].level, set.XP55Ascenders[i]);
		}
		for (int i = 0, imax = set.BeechcraftModel17Staggerwings.Length; i < imax; i ++)
		{
			BeechcraftModel17StaggerwingSheet.GetDictionary().Add(set.BeechcraftModel17Staggerwings[i].level, set.BeechcraftModel17Staggerwings[i]);
		}
		for (int i = 0, imax = set.P82TwinMustangs.Length; i < imax; i ++)
		{
			P82TwinMustangSheet.GetDictionary().Add(set.P82TwinMustangs[i].level, set.P82TwinMustangs[i]);
		}
		for (int i = 0, imax = set.deHavillandVampires.Length; i < imax; i ++)
		{
			deHavillandVampireSheet.GetDictionary().Add(set.deHavillandVampires[i].level, set.deHavillandVampires[i]);
		}
		for (int i = 0, imax = set.Su34Fullbacks.Length; i < imax; i ++)
		{
			Su34FullbackSheet.GetDictionary().Add(set.Su34Fullbacks[i].level, set.Su34Fullbacks[i]);
		}
		for (int i = 0, imax = set.KF88WhiteTigers.Length; i < imax; i ++)
		{
			// This is the last table filled; once this loop ends, every array in SerializableSet
			// has had its rows added.
			KF88WhiteTigerSheet.GetDictionary().Add(set.KF88WhiteTigers[i].level, set.KF88WhiteTigers[i]);
		}
    }
}
