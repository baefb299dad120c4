using UnityEngine;

/// <summary>
/// Ěĺíĺäćĺđ ńęĺëĺňŕ 2
/// </summary>
public class Enemy2SkeletonManager : EnemySkeletonManager
{
    
}
