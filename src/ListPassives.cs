/*
 * Serializable wrapper that lets the passive list be saved as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListPassives
{
    public List<Passive> listPassives = new List<Passive>();
}
