/*
 * Turns an aircraft kind and level into battle stats, display figures or an upgrade price. Both
 * stat methods go through GetRow, which picks the kind's sheet with a switch and hands it to Row
 * along with a lambda that copies that sheet's columns into an AircraftRow. The callers therefore
 * read one shape whatever the sheet. A missing row comes back as null and is logged. The price
 * method works differently: it checks the level against the cost table's row count and picks the
 * unit from the level alone. The only state is the sheets' static dictionaries, which must hold
 * their rows before any call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the aircraft sheets: one sheet per AircraftKind, one row per level from 0, and the shared
/// cost table GameUnitToUpgradeAircraftSheet.
/// </summary>
public class AircraftUpgradeInfoWrapper
{
    /// <summary>
    /// The stats of kind at level. AircraftUpgradeInfo keeps one hp, so the first HP entry is
    /// used. Logs an error and returns null for a level past the sheet's last row.
    /// </summary>
    public static AircraftUpgradeInfo GetAircraftUpgradeInfo(AircraftKind kind, int level)
    {
        // GetRow returns null both for a level with no row (a negative level included) and for a
        // kind value the switch does not list, such as an int cast to AircraftKind past its last
        // member, so the same log message covers every case.
        AircraftRow row = GetRow(kind, level);
        if (row == null)
        {
            Debug.LogError("Level Aircraft Is Too Big");
            return null;
        }

        // Index 0 is read unchecked, so each row's HP array needs at least one entry. The
        // hitDamage handed on is the very array the sheet row holds, because AircraftRow stores it
        // without copying.
        return new AircraftUpgradeInfo(row.hp[0], row.skillDamage, row.skillCooldown, row.crashingDamage, row.hitDamage);
    }

    /// <summary>
    /// The figures the upgrade screen shows for kind at level. Logs an error and returns null for
    /// a level past the sheet's last row.
    /// </summary>
    public static AircraftUpgradeInfoFake GetAircraftInfoFake(AircraftKind kind, int level)
    {
        // This is the same lookup as GetAircraftUpgradeInfo, so for one kind and level the stats
        // and the shown figures come from the same sheet row.
        AircraftRow row = GetRow(kind, level);
        if (row == null)
        {
            Debug.LogError("Level Aircraft Is Too Big");
            return null;
        }

        return new AircraftUpgradeInfoFake(row.fakePower, row.fakeDPS, row.fakeDmg, row.fakeHealth);
    }

    /// <summary>
    /// The price of reaching level. Returns null for a level past the last row. Levels 0, 11, 22
    /// and so on start a new rank and cost aircraft modules; every other level costs money. With
    /// AircraftInfo's 11 subranks per rank, level % 11 == 0 is exactly subRank 0.
    /// </summary>
    public static Tuple<GameUnit, int> GetGameUnitToUpgrade(int level)
    {
        // The bound assumes the cost table's keys run from 0 to Count-1 with no gaps. With 30
        // rows, level 29 passes and level 30 returns null. A negative level passes this check and
        // reaches Get, which throws if the table has no such key.
        if (level > GameUnitToUpgradeAircraftSheet.GetDictionary().Count - 1)
        {
            return null;
        }

        // Level 22 gives 22 % 11 == 0, so the price is row 22's moduleToPromote counted in
        // ModuleAircraft. Level 23 falls through to row 23's moneyToUpgrade counted in Money. Each
        // row has both columns, but only one is read for a given level.
        if (level % 11 == 0)
        {
            return new Tuple<GameUnit, int>(GameUnit.ModuleAircraft, GameUnitToUpgradeAircraftSheet.Get(level).moduleToPromote);
        }

        return new Tuple<GameUnit, int>(GameUnit.Money, GameUnitToUpgradeAircraftSheet.Get(level).moneyToUpgrade);
    }

    /// <summary>
    /// Each sheet is its own class with no shared base type, so every case passes a lambda that
    /// names the columns for that class. The case order has no effect, since the switch matches by
    /// value.
    /// </summary>
    private static AircraftRow GetRow(AircraftKind kind, int level)
    {
        switch (kind)
        {
            case AircraftKind.BoeingP26Peashooter:
                return Row(BoeingP26PeashooterAircraftSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.GrummanF4FWildcat:
                return Row(GrummanF4FWildcatSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.GrummanF3F:
                return Row(GrummanF3FSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.AradoAr195:
                return Row(AradoAr195Sheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.ArsenalDelanne10:
                return Row(ArsenalDelanne10Sheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.GrummanF6FHellcat:
                return Row(GrummanF6FHellcatSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.GrummanF9FCougar:
                return Row(GrummanF9FCougarSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.LockheedP38Lightning:
                return Row(LockheedP38LightningSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.B17EFlyingFortress:
                return Row(B17EFlyingFortressSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.NakajimaKi43:
                return Row(NakajimaKi43Sheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.MartinB10:
                return Row(MartinB10Sheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.MartinB57Canberra:
                return Row(MartinB57CanberraSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.BristolBeaufighter:
                return Row(BristolBeaufighterSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.CurtissP36Hawk:
                return Row(CurtissP36HawkSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.F86F25Sabre:
                return Row(F86F25SabreSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.DouglasB18Bolo:
                return Row(DouglasB18BoloSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.B25Mitchell:
                return Row(B25MitchellSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.P51Mustang:
                return Row(P51MustangSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.P61BlackWidow:
                return Row(P61BlackWidowSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.XP55Ascender:
                return Row(XP55AscenderSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.BeechcraftModel17Staggerwing:
                return Row(BeechcraftModel17StaggerwingSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.P82TwinMustang:
                return Row(P82TwinMustangSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.deHavillandVampire:
                return Row(deHavillandVampireSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.Su34Fullback:
                return Row(Su34FullbackSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            case AircraftKind.KF88WhiteTiger:
                return Row(KF88WhiteTigerSheet.GetDictionary(), level, s => new AircraftRow(s.HP, s.skillDamage, s.skillCooldown, s.crashingDamage, s.hitDamage, s.fakePower, s.fakeDPS, s.fakeDmg, s.fakehealth));
            // This is reached only by an int cast to AircraftKind that names no member, because
            // every one of the 25 members has a case above.
            default:
                return null;
        }
    }

    /// <summary>
    /// TryGetValue makes a missing level yield null rather than the KeyNotFoundException the
    /// sheets' own Get would throw. The read lambda runs only on a row that was found.
    /// </summary>
    private static AircraftRow Row<T>(Dictionary<int, T> sheet, int level, Func<T, AircraftRow> read)
    {
        T row;
        if (!sheet.TryGetValue(level, out row))
        {
            return null;
        }

        return read(row);
    }

    /// <summary>
    /// One row of an aircraft sheet; every aircraft sheet has these columns.
    /// </summary>
    private class AircraftRow
    {
        /// <summary>
        /// hp and hitDamage keep the sheet row's own arrays, so a change made through this row
        /// shows in the sheet as well.
        /// </summary>
        public int[] hp;
        public int skillDamage;
        public int skillCooldown;
        public int crashingDamage;
        public int[] hitDamage;
        /// <summary>
        /// fakePower through fakeHealth are read only by GetAircraftInfoFake. The other columns are
        /// read only by GetAircraftUpgradeInfo.
        /// </summary>
        public int fakePower;
        public int fakeDPS;
        public int fakeDmg;
        public int fakeHealth;

        public AircraftRow(int[] hp, int skillDamage, int skillCooldown, int crashingDamage, int[] hitDamage, int fakePower, int fakeDPS, int fakeDmg, int fakeHealth)
        {
            this.hp = hp;
            this.skillDamage = skillDamage;
            this.skillCooldown = skillCooldown;
            this.crashingDamage = crashingDamage;
            this.hitDamage = hitDamage;
            this.fakePower = fakePower;
            this.fakeDPS = fakeDPS;
            this.fakeDmg = fakeDmg;
            this.fakeHealth = fakeHealth;
        }
    }
}
