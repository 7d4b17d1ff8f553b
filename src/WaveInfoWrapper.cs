/*
 * Looks up a wave by id and chapter in WaveInfoSheet and copies its fields into a WaveInfo.
 */
using System;

public class WaveInfoWrapper
{
    public static WaveInfo GetWaveInfo(string id, int chapter)
    {
        // The key joins both parts, so id "A" with chapter 3 gives "A_C3"; a key not in the sheet
        // returns null.
        string key =String.Format("{0}_C{1}", id, chapter);
        if (!WaveInfoSheet.GetDictionary().ContainsKey(key))
        {
            return null;
        }

        WaveInfo waveInfo = new WaveInfo(
            WaveInfoSheet.Get(key).name,
            WaveInfoSheet.Get(key).power,
            WaveInfoSheet.Get(key).playTime
            );
        return waveInfo;
    }

}
