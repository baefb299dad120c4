/*
 * Serializable pack that trades priceGem gems for staminaRecive stamina.
 */
using System;

[Serializable]
public class PackStamina
{
    public int priceGem;
    public int staminaRecive;
}
