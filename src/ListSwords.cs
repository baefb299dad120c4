/*
 * Serializable wrapper that lets the sword list be saved as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListSwords
{
    public List<BaseItem> listSwords = new List<BaseItem>();
}
