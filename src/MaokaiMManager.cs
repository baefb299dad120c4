using UnityEngine;

/// <summary>
/// ¸ ¸ÖŁÚĺęíńŃč ńęĺëĺňŕ 1
/// </summary>
public class MaokaiMManager : EnemySkeletonManager
{

}
