/*
 * Serializable container holding a string-to-int dictionary named scaleRateItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ScaleRateItem
{
    public Dictionary<string, int> scaleRateItem;
}
