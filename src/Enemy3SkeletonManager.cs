using UnityEngine;

/// <summary>
/// Менеджер сфкелета 3
/// </summary>
public class Enemy3SkeletonManager : EnemySkeletonManager
{
    
}
