using UnityEngine;
/// <summary>
/// Ěĺíĺäćĺđ ńôęĺëĺňŕ 5
/// </summary>
public class Enemy5SkeletonManager : EnemySkeletonManager
{
}
