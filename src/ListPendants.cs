/*
 * Serializable wrapper that lets the pendant list be saved as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListPendants
{
    public List<BaseItem> listPendants = new List<BaseItem>();
}
