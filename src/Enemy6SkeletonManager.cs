using UnityEngine;

/// <summary>
/// Ěĺíĺäćĺđ ńôęĺëĺňŕ 6
/// </summary>
public class Enemy6SkeletonManager : EnemySkeletonManager
{
}
