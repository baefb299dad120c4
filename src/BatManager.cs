/*
 * Bat manager that adds nothing to the inherited skeleton enemy manager.
 */
using UnityEngine;

public class BatManager : EnemySkeletonManager
{

}
