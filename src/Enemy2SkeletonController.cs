using UnityEngine;

/// <summary>
/// Контроллер сфелетона 2 милика
/// </summary>
public class Enemy2SkeletonController : EnemySkeletonController
{
}
