/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class PlayerEquipment : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
