/// <summary>
/// A mission's text before and after its value.
/// </summary>
[System.Serializable]
public class Mission
{
    public string name1;
    public string name2;
}
