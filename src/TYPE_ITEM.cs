/// <summary>
/// Item kinds numbered from 1: WEAPON 1, ARMOR 2, RING 3, PENDANT 4.
/// </summary>
public enum TYPE_ITEM
{
    WEAPON = 1,
    ARMOR,
    RING,
    PENDANT
}
