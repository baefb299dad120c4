using System.Collections.Generic;
using UnityEngine;

public class MapDetail : MonoBehaviour
{
    public static MapDetail instance;

    public string mapName;
    public List<GameObject> listEnemies = new List<GameObject>();
    public List<Item> listItems = new List<Item>();
    /// <summary>
    /// Each id is an index into listItems.
    /// </summary>
    public List<ItemDrop> itemDrops = new List<ItemDrop>();
    /// <summary>
    /// The six mission texts, indexed by MissionInGame.id.
    /// </summary>
    public List<Mission> listMission = new List<Mission>();
    public List<MissionInGame> listMissionInGame = new List<MissionInGame>();
    public bool haveBoss;
    public float dropRateItem;
    public float dropRateBoss;
    public int countDropBoss;
    /// <summary>
    /// Coins for one, two and three stars.
    /// </summary>
    public int[] coinRewardStar = new int[3];
    public bool isRandomItem;
    public int indexRandomItem;

    void Awake()
    {
        instance = this;
    }

    public void SetInstance()
    {
        instance = this;
    }
}
