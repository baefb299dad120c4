/// <summary>
/// One hit from the hero: its damage and whether it was critical.
/// </summary>
public class PlayerDamage
{
    public float damage;
    public bool isCrit;
}
