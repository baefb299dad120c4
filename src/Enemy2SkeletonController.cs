using UnityEngine;

/// <summary>
/// Ęîíňđîëëĺđ ńôĺëĺňîíŕ 2 ěčëčęŕ
/// </summary>
public class Enemy2SkeletonController : EnemySkeletonController
{
}
