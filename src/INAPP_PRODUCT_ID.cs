/// <summary>
/// Product ids of IAPControl: 0-4 the gem packs, 6-14 the combo packs.
/// </summary>
public enum INAPP_PRODUCT_ID
{
    CRAFT_OPEN_SLOT = 5
}
