[System.Serializable]
public class MissionInGame
{
    /// <summary>
    /// 0 health above, 1 complete, 2 combo, 3 dashes, 4 skills, 5 time limit.
    /// </summary>
    public int id;
    public int value;
}
