/*
 * A Unity ScriptableObject holding one array of rows per data table. Deserialize reads all of its
 * fields in this declared order and adds each array's rows to the static dictionary of the array's
 * element type. The set keeps no lookup structure of its own; it only carries the rows until
 * Deserialize stores references to them in the sheet dictionaries.
 */
using UnityEngine;
using System;

/// <summary>
/// Being a ScriptableObject, an instance comes from ScriptableObject.CreateInstance or a saved
/// asset rather than from new.
/// </summary>
[Serializable]
public class SerializableSet : ScriptableObject {
	/// <summary>
	/// Unity serializes these public fields by name, so renaming one loses data already stored
	/// under the old name; Deserialize also reads each field by this exact name.
	/// </summary>
	public WaveTemplateNew30sSheet[] WaveTemplateNew30ss;
	public DeviceUpgradeFakeinfoSheet[] DeviceUpgradeFakeinfos;
	public WaveInfoSheet[] WaveInfos;
	/// <summary>
	/// Rows of this array are keyed by WaveID when loaded, whereas the arrays around it are keyed
	/// by ID.
	/// </summary>
	public WaveTemplateInfoSheet[] WaveTemplateInfos;
	public BombardingLevelInfoSheet[] BombardingLevelInfos;
	public ProtectionLevelInfoSheet[] ProtectionLevelInfos;
	public LeaderboardFakeDataSheet[] LeaderboardFakeDatas;
	public LeaderboardFakeSystemSheet[] LeaderboardFakeSystems;
	public LeaderboardFakeUserDataSheet[] LeaderboardFakeUserDatas;
	public ShopOfferInitInfoSheet[] ShopOfferInitInfos;
	public ShopSupplyOfferInitInfoSheet[] ShopSupplyOfferInitInfos;
	public DailyRewardSheet[] DailyRewards;
	public SlotInfoSheet[] SlotInfos;
	public BoostInfoSheet[] BoostInfos;
	public EnergyInfoSheet[] EnergyInfos;
	public GameUnitToUpgradeWingmanSheet[] GameUnitToUpgradeWingmans;
	public GameUnitToUpgradeAircraftSheet[] GameUnitToUpgradeAircrafts;
	public GameUnitToUpgradeDeviceSheet[] GameUnitToUpgradeDevices;
	public EnemysInfoEasySheet[] EnemysInfoEasys;
	public EnemysInfoNormalSheet[] EnemysInfoNormals;
	public EnemysInfoHardSheet[] EnemysInfoHards;
	public ChapterInitSheet[] ChapterInits;
	public LevelPowerSheet[] LevelPowers;
	public PilotRankSheet[] PilotRanks;
	public LevelRewardSheet[] LevelRewards;
	public XmasEventInfoSheet[] XmasEventInfos;
	public XmasEventRewardSheet[] XmasEventRewards;
	public QuestSheet[] Quests;
	public ShopGemSheet[] ShopGems;
	public ShopXmasEventSheet[] ShopXmasEvents;
	public ShopContainerSheet[] ShopContainers;
	public ShopGoldSheet[] ShopGolds;
	public ShopModuleSheet[] ShopModules;
	public SupplyAdsMechanimSheet[] SupplyAdsMechanims;
	public DeviceUpgradeInfoSheet[] DeviceUpgradeInfos;
	public DeviceInfoInitSheet[] DeviceInfoInits;
	public WingmanUpgradeInfoSheet[] WingmanUpgradeInfos;
	public WingmanInfoInitSheet[] WingmanInfoInits;
	public AircraftInfoInitSheet[] AircraftInfoInits;
	public WingmanUpgradeinfofakeSheet[] WingmanUpgradeinfofakes;
	/// <summary>
	/// From here on, each array holds per-level rows that Deserialize keys by their level field,
	/// and two rows with the same level in one array make loading throw.
	/// </summary>
	public BoeingP26PeashooterAircraftSheet[] BoeingP26PeashooterAircrafts;
	public GrummanF4FWildcatSheet[] GrummanF4FWildcats;
	public GrummanF3FSheet[] GrummanF3Fs;
	public AradoAr195Sheet[] AradoAr195s;
	public ArsenalDelanne10Sheet[] ArsenalDelanne10s;
	public GrummanF6FHellcatSheet[] GrummanF6FHellcats;
	public GrummanF9FCougarSheet[] GrummanF9FCougars;
	public LockheedP38LightningSheet[] LockheedP38Lightnings;
	public B17EFlyingFortressSheet[] B17EFlyingFortresss;
	public NakajimaKi43Sheet[] NakajimaKi43s;
	public MartinB10Sheet[] MartinB10s;
	public MartinB57CanberraSheet[] MartinB57Canberras;
	public BristolBeaufighterSheet[] BristolBeaufighters;
	public CurtissP36HawkSheet[] CurtissP36Hawks;
	public F86F25SabreSheet[] F86F25Sabres;
	public DouglasB18BoloSheet[] DouglasB18Bolos;
	public B25MitchellSheet[] B25Mitchells;
	public P51MustangSheet[] P51Mustangs;
	public P61BlackWidowSheet[] P61BlackWidows;
	public XP55AscenderSheet[] XP55Ascenders;
	public BeechcraftModel17StaggerwingSheet[] BeechcraftModel17Staggerwings;
	public P82TwinMustangSheet[] P82TwinMustangs;
	public deHavillandVampireSheet[] deHavillandVampires;
	public Su34FullbackSheet[] Su34Fullbacks;
	public KF88WhiteTigerSheet[] KF88WhiteTigers;
}
