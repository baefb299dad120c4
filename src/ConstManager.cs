public static class ConstManager
{
    /// <summary>
    /// A chest roll from 1 up to the last entry (excluded): above entry 1 three items, above entry
    /// 0 two, else one.
    /// </summary>
    public static readonly int[] ITEM_RATE_OPEN_CHEST_COUNT = { 60, 90, 100 };

    /// <summary>
    /// The level cap of an item by its star (1-5); entry 0 is only there for the star indexing.
    /// </summary>
    public static readonly int[] CRAFT_MAX_LEVEL_STAR = { 0, 10, 20, 30, 40, 50 };

    /// <summary>
    /// The main stat's name by typeItem - 1: sword, armor, ring, pendant.
    /// </summary>
    public static readonly string[] DATA_DES_VALUE_MAIN = { "攻击力", "防御力", "暴击率", "血量" };

    /// <summary>
    /// The dash, then skills 1-3.
    /// </summary>
    public static readonly string[] DATA_DESCRIPTION_SKILL =
    {
        "向前冲刺,躲开敌人的攻击.",
        "连续斩击前方的敌人.",
        "强力一击,击倒前方的敌人.",
        "化身暗影,攻击周围的敌人."
    };

    /// <summary>
    /// UISkillManager appends the passive's rate to each.
    /// </summary>
    public static readonly string[] DATA_DESCRIPTION_PASSIVE =
    {
        "增加暴击率",
        "增加阻拦概率",
        "血量低于40%时增加伤害"
    };
}
