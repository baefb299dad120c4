/*
 * Serializable wrapper that lets the armor list be saved as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListArmors
{
    public List<BaseItem> listArmors = new List<BaseItem>();
}
