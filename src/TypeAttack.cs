/// <summary>
/// How an enemy is hit: stomped from above, shot by the weapon, or either.
/// </summary>
public enum TypeAttack
{
    Vertical,
    Bullet,
    All
}
