/*
 * Holds a map's list of waves and exposes a static instance, set on Awake and set again by
 * SetInstance when a map becomes current.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    public static WaveManager instance;

    public List<Wave> listWave = new List<Wave>();

    void Awake()
    {
        instance = this;
    }

    public void SetInstance()
    {
        instance = this;
    }
}

[System.Serializable]
public class Wave
{
    public bool expand;
    public float minPosCam;
    public float maxPosCam;
    public List<MiniWave> miniWaves = new List<MiniWave>(1);
}
