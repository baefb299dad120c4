/*
 * Adds no members; all behavior comes from EnemySkeletonManager.
 */
using UnityEngine;

public class SpiderMManager : EnemySkeletonManager {}
