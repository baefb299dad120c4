using UnityEngine;

/// <summary>
/// Ěĺíĺäćĺđ ńôęĺëĺňŕ ďŕóęŕ ń#1
/// </summary>
public class SpiderCManager : EnemySkeletonManager
{
}
