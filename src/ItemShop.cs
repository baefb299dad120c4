/*
 * Serializable entry of a shop pack: an item prefab and its rate.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemShop
{
    public GameObject item;
    public float rate;
}
