using UnityEngine;

/// <summary>
/// An item prefab: the data a BaseItem is made from, and the pickup of an item dropped in a level.
/// </summary>
public class Item : MonoBehaviour
{
    public int id;
    public string nameItem;
    public string avatar;
    public int type;
    public int star;
    public int color;
    // Damage, armor, crit rate or health percent, by type.
    public float valueBase;
    public float valueUpgrade;
    public float[] rateUpgradeReal;
    public float[] rateUpgradeFake;
    // The seven option slots with the value a slot gets when it is chosen.
    public Option[] options;
    public Sprite imageInventory;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // With no free slot the item is lost, as the full-inventory warning says.
            if (PlayerProfile.CheckAvailableSlot(1))
            {
                switch (type)
                {
                    case (int)TYPE_ITEM.WEAPON:
                        ItemsManager.instance.AddSword(this);
                        break;
                    case (int)TYPE_ITEM.ARMOR:
                        ItemsManager.instance.AddArmor(this);
                        break;
                    case (int)TYPE_ITEM.RING:
                        ItemsManager.instance.AddRing(this);
                        break;
                    case (int)TYPE_ITEM.PENDANT:
                        ItemsManager.instance.AddPendant(this);
                        break;
                }
            }
            SoundManager.instance.PlayGetItem();
            Destroy(gameObject);
        }
    }
}
