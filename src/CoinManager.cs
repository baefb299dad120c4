using UnityEngine;

/// <summary>
/// Coin pickup worth 1, 5 or 10, taken from the pool when an enemy dies.
/// </summary>
public class CoinManager : PoolObject
{
    [SerializeField] private int value;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GamePlayManager.instance.AddTotalCoinReward(value);
            SoundManager.instance.PlayCoin();
            Destroy();
        }
    }
}
