/*
 * Reads enemy stats from three difficulty sheets keyed by enemy ID and chapter. Every method
 * builds the key "{id}_C{chapter}" and checks it only against the Easy sheet. It then copies the
 * chosen sheet's row into an EnemyInfoData, and the single-value getters return one element of its
 * HP, hit-damage or crash-damage array. A missing key yields null, -1 or CrashingType.EnemyDie
 * depending on the method, and only GetEnemyHP logs it.
 */
using UnityEngine;
using DataSheet.GameData;

public class EnemyInfoWrapper
{
    public static EnemyInfoData GetEnemyInfo(string enemyID, int chapter, DifficultKind kind = DifficultKind.Easy)
    {
        // Enemy "Boss" in chapter 3 gives the key "Boss_C3".
        string key = string.Format("{0}_C{1}", enemyID, chapter);

        // Only the Easy sheet is checked, so the Medium and Hard lookups below rely on the same
        // key existing in their sheets too.
        if (!EnemysInfoEasySheet.GetDictionary().ContainsKey(key))
        {
            return null;
        }

        EnemyInfoData result;

        // Medium reads the Normal sheet; any kind other than Easy or Medium, Hard included, falls
        // to the default and reads the Hard sheet.
        switch (kind)
        {
            case DifficultKind.Easy:
                // The crashingType text must name a CrashingType member, or Enum.Parse throws.
                result = new EnemyInfoData(
                    EnemysInfoEasySheet.Get(key).name,
                    EnemysInfoEasySheet.Get(key).HP,
                    EnemysInfoEasySheet.Get(key).damageHits,
                    EnemysInfoEasySheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoEasySheet.Get(key).crashingType));
                break;
            case DifficultKind.Medium:
                result = new EnemyInfoData(
                    EnemysInfoNormalSheet.Get(key).name,
                    EnemysInfoNormalSheet.Get(key).HP,
                    EnemysInfoNormalSheet.Get(key).damageHits,
                    EnemysInfoNormalSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoNormalSheet.Get(key).crashingType));
                break;
            default:
                result = new EnemyInfoData(
                    EnemysInfoHardSheet.Get(key).name,
                    EnemysInfoHardSheet.Get(key).HP,
                    EnemysInfoHardSheet.Get(key).damageHits,
                    EnemysInfoHardSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoHardSheet.Get(key).crashingType));
                break;
        }

        return result;
    }

    /// <summary>
    /// Returns the HP entry at index for the difficulty, or -1 after logging when the key is
    /// absent; an index past the HP array's end throws. The whole row is copied into an
    /// EnemyInfoData before the one entry is read.
    /// </summary>
    public static int GetEnemyHP(string enemyID, int chapter, int index, DifficultKind kind = DifficultKind.Easy)
    {
        string key = string.Format("{0}_C{1}", enemyID, chapter);

        if (!EnemysInfoEasySheet.GetDictionary().ContainsKey(key))
        {
            Debug.LogError("Not Contain key: " + key);
            return -1;
        }

        EnemyInfoData result;

        switch (kind)
        {
            case DifficultKind.Easy:
                result = new EnemyInfoData(
                    EnemysInfoEasySheet.Get(key).name,
                    EnemysInfoEasySheet.Get(key).HP,
                    EnemysInfoEasySheet.Get(key).damageHits,
                    EnemysInfoEasySheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoEasySheet.Get(key).crashingType));
                break;
            case DifficultKind.Medium:
                result = new EnemyInfoData(
                    EnemysInfoNormalSheet.Get(key).name,
                    EnemysInfoNormalSheet.Get(key).HP,
                    EnemysInfoNormalSheet.Get(key).damageHits,
                    EnemysInfoNormalSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoNormalSheet.Get(key).crashingType));
                break;
            default:
                result = new EnemyInfoData(
                    EnemysInfoHardSheet.Get(key).name,
                    EnemysInfoHardSheet.Get(key).HP,
                    EnemysInfoHardSheet.Get(key).damageHits,
                    EnemysInfoHardSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoHardSheet.Get(key).crashingType));
                break;
        }


        // With HP {100, 150, 200}, index 1 returns 150.
        return result.HP[index];
    }

    /// <summary>
    /// Same lookup as GetEnemyHP but returns the damageHits entry at index, and gives -1 for a
    /// missing key without logging.
    /// </summary>
    public static int GetEnemyDamage(string enemyID, int chapter, int index, DifficultKind kind = DifficultKind.Easy)
    {
        string key = string.Format("{0}_C{1}", enemyID, chapter);

        if (!EnemysInfoEasySheet.GetDictionary().ContainsKey(key))
        {
            return -1;
        }

        EnemyInfoData result;

        switch (kind)
        {
            case DifficultKind.Easy:
                result = new EnemyInfoData(
                    EnemysInfoEasySheet.Get(key).name,
                    EnemysInfoEasySheet.Get(key).HP,
                    EnemysInfoEasySheet.Get(key).damageHits,
                    EnemysInfoEasySheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoEasySheet.Get(key).crashingType));
                break;
            case DifficultKind.Medium:
                result = new EnemyInfoData(
                    EnemysInfoNormalSheet.Get(key).name,
                    EnemysInfoNormalSheet.Get(key).HP,
                    EnemysInfoNormalSheet.Get(key).damageHits,
                    EnemysInfoNormalSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoNormalSheet.Get(key).crashingType));
                break;
            default:
                result = new EnemyInfoData(
                    EnemysInfoHardSheet.Get(key).name,
                    EnemysInfoHardSheet.Get(key).HP,
                    EnemysInfoHardSheet.Get(key).damageHits,
                    EnemysInfoHardSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoHardSheet.Get(key).crashingType));
                break;
        }

        return result.damageHit[index];
    }

    /// <summary>
    /// Same lookup, returning the damageCrash entry at index, or -1 for a missing key without
    /// logging.
    /// </summary>
    public static int GetEnemyDamageCrash(string enemyID, int chapter, int index, DifficultKind kind = DifficultKind.Easy)
    {
        string key = string.Format("{0}_C{1}", enemyID, chapter);

        if (!EnemysInfoEasySheet.GetDictionary().ContainsKey(key))
        {
            return -1;
        }

        EnemyInfoData result;

        switch (kind)
        {
            case DifficultKind.Easy:
                result = new EnemyInfoData(
                    EnemysInfoEasySheet.Get(key).name,
                    EnemysInfoEasySheet.Get(key).HP,
                    EnemysInfoEasySheet.Get(key).damageHits,
                    EnemysInfoEasySheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoEasySheet.Get(key).crashingType));
                break;
            case DifficultKind.Medium:
                result = new EnemyInfoData(
                    EnemysInfoNormalSheet.Get(key).name,
                    EnemysInfoNormalSheet.Get(key).HP,
                    EnemysInfoNormalSheet.Get(key).damageHits,
                    EnemysInfoNormalSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoNormalSheet.Get(key).crashingType));
                break;
            default:
                result = new EnemyInfoData(
                    EnemysInfoHardSheet.Get(key).name,
                    EnemysInfoHardSheet.Get(key).HP,
                    EnemysInfoHardSheet.Get(key).damageHits,
                    EnemysInfoHardSheet.Get(key).damageCrash,
                    (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoHardSheet.Get(key).crashingType));
                break;
        }

        return result.damageCrash[index];
    }

    /// <summary>
    /// Reads the crash type from the Easy sheet whatever the difficulty.
    /// </summary>
    public static CrashingType GetEnemyCrashType(string enemyID, int chapter, int index)
    {
        string key = string.Format("{0}_C{1}", enemyID, chapter);

        if (!EnemysInfoEasySheet.GetDictionary().ContainsKey(key))
        {
            // The fallback is the same value a real EnemyDie row returns, so callers cannot tell
            // the two apart.
            return CrashingType.EnemyDie;
        }

        EnemyInfoData result = new EnemyInfoData(
                EnemysInfoEasySheet.Get(key).name,
                EnemysInfoEasySheet.Get(key).HP,
                EnemysInfoEasySheet.Get(key).damageHits,
                EnemysInfoEasySheet.Get(key).damageCrash,
                (CrashingType)System.Enum.Parse(typeof(CrashingType), EnemysInfoEasySheet.Get(key).crashingType));

        return result.crashingType;
    }
}

/// <summary>
/// Holds one enemy row: a name, per-index HP, hit-damage and crash-damage arrays, and one crash
/// type shared by all indices.
/// </summary>
public class EnemyInfoData
{
    public string name;
    public int[] HP;
    public int[] damageHit;
    public int[] damageCrash;
    public CrashingType crashingType;

    /// <summary>
    /// Leaves name and all three arrays null.
    /// </summary>
    public EnemyInfoData()
    {

    }

    public EnemyInfoData(string name, int[] hp, int[] dmgHit, int[] dmgCrash, CrashingType crashtype)
    {
        this.name = name;
        // Each array is copied into a new one of the same length, so the object shares no arrays
        // with the sheet row it came from; a null argument array throws on Length.
        this.damageHit = new int[dmgHit.Length];
        this.HP = new int[hp.Length];
        this.damageCrash = new int[dmgCrash.Length];
        this.crashingType = crashtype;

        System.Array.Copy(dmgHit, damageHit, dmgHit.Length);
        System.Array.Copy(hp, HP, hp.Length);
        System.Array.Copy(dmgCrash, damageCrash, dmgCrash.Length);
    }
}
