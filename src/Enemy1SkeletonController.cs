using UnityEngine;

/// <summary>
/// Контроллер сфелетона 1 милика
/// </summary>
public class Enemy1SkeletonController : EnemySkeletonController
{
    
}
