/*
 * Unity component whose sole content is a public BaseItem reference field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemInventory : MonoBehaviour
{
    public BaseItem item;
}
