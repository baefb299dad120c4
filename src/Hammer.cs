/*
 * Serializable data of one hammer choice: whether it is picked, its rateUp and its cost.
 */
using System;

[Serializable]
public class Hammer
{
    public bool isSelect;
    public int rateUp;
    public int cost;
}
