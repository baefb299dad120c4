using UnityEngine;

/// <summary>
/// Менеджер сфкелета 6
/// </summary>
public class Enemy6SkeletonManager : EnemySkeletonManager
{
}
