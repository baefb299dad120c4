using UnityEngine;

/// <summary>
/// Ęîíňđîëëĺđ ńôĺëĺňîíŕ 1 ěčëčęŕ
/// </summary>
public class Enemy1SkeletonController : EnemySkeletonController
{
    
}
