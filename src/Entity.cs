using UnityEngine;

public class Entity : MonoBehaviour
{
    public int id;
    public Sprite image;
    public float scaleArmor;
    public float scaleDamage;
    public float scaleHP;
    public float scaleSpeed;
    public float scaleCoin;
    public float scaleSoul;
    /// <summary>
    /// True for an enemy born of another one: its death does not count toward the wave.
    /// </summary>
    public bool isBorn;
    public bool isBoss;
}
