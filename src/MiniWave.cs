/// <summary>
/// Serializable settings of one spawn group: how many of an enemy, its spawn timings, and the
/// scales for its stats and rewards.
/// </summary>
[System.Serializable]
public class MiniWave
{
    /// <summary>
    /// Index into MapDetail.listEnemies.
    /// </summary>
    public int idEnemy;
    public int countEnemy;
    public float timeDelaySpawn;
    public float timeRateSpawn;
    public float scaleArmor;
    public float scaleDamage;
    public float scaleHP;
    public float scaleSpeed;
    public float scaleCoin;
    public float scaleSoul;
}
