[System.Serializable]
public class Map
{
    /// <summary>
    /// 1 open, 2 locked, 3 done.
    /// </summary>
    public int state;
    public int star;
}
