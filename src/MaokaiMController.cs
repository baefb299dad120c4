/*
 * Subclasses EnemySkeletonController without overriding anything, so it behaves as the base
 * controller.
 */
using UnityEngine;

public class MaokaiMController : EnemySkeletonController
{

}
