/// <summary>
/// Serializable pairing of an item id with its chance to drop.
/// </summary>
[System.Serializable]
public class ItemDrop
{
    public int id;
    public float dropRate;
}
