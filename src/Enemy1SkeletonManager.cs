using UnityEngine;

/// <summary>
/// Ěĺíĺäćĺđ ńôęĺëĺňŕ 1
/// </summary>
public class Enemy1SkeletonManager : EnemySkeletonManager
{
    
}
