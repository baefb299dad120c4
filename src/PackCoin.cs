/*
 * Serializable shop pack that trades priceGem gems for coinRecive coins.
 */
using System;

[Serializable]
public class PackCoin
{
    public int priceGem;
    public int coinRecive;
}
