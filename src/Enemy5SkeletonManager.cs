using UnityEngine;
/// <summary>
/// Менеджер сфкелета 5
/// </summary>
public class Enemy5SkeletonManager : EnemySkeletonManager
{
}
