/*
 * Serializable wrapper that lets the map list be saved as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListMap
{
    public List<Map> listMaps = new List<Map>();
}
