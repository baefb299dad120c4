using UnityEngine;

/// <summary>
/// Менеджер сфкелета 1
/// </summary>
public class Enemy1SkeletonManager : EnemySkeletonManager
{
    
}
