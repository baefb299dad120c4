using UnityEngine;

/// <summary>
/// Ěĺíĺäćĺđ ńôęĺëĺňŕ 3
/// </summary>
public class Enemy3SkeletonManager : EnemySkeletonManager
{
    
}
