/*
 * Holds one wave's name, power and play time, as copied from WaveInfoSheet.
 */
using UnityEngine;

public class WaveInfo {

    public string name;
    public float power;
    public float playTime;

    public WaveInfo(string name, float power, float time)
    {
        this.name = name;
        this.power = power;
        this.playTime = time;
    }


	
}
