using UnityEngine;

/// <summary>
/// Менеджер скелета 2
/// </summary>
public class Enemy2SkeletonManager : EnemySkeletonManager
{
    
}
