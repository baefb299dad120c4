using UnityEngine;

/// <summary>
/// Менеджер сфкелета паука с#1
/// </summary>
public class SpiderCManager : EnemySkeletonManager
{
}
