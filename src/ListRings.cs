/*
 * Serializable wrapper that lets the ring list be saved as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListRings
{
    public List<BaseItem> listRings = new List<BaseItem>();
}
