/*
 * Returns a level's energy cost for a difficulty from EnergyInfoSheet.
 */
using UnityEngine;
using DataSheet.GameData;

public class EnergyWrapper
{
    public static int GetEnergyToPlay(int level, DifficultKind kind)
    {
        // Any kind outside the three cases leaves result at 0.
        int result = 0;

        switch (kind)
        {
            case DifficultKind.Easy:
                // The sheet is read at level + 1, so level 0 uses row 1.
                result = EnergyInfoSheet.Get(level + 1).numberUse_Easy;
                break;

            case DifficultKind.Medium:
                result = EnergyInfoSheet.Get(level + 1).numberUse_Medium;
                break;

            case DifficultKind.Hard:
                result = EnergyInfoSheet.Get(level + 1).numberUse_Hard;
                break;
        }

        return result;
    }
}
