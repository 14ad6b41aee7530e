/// <summary>
/// Names four stat kinds: two attack variants, health and shield.
/// </summary>
public enum StatType
{
    FlatAttack,
    MultAttack,
    Health,
    Shield
}
