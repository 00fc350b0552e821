/// <summary>
/// Kinds of pickup. Each name is also the pooled object name and the prefab path
/// Resources/Prefabs/ItemPlayer/<name>.
/// </summary>
public enum TypeItemPlayer
{
    Cell,
    Coin,
    Fapfap,
    Immortal,
    Magnet,
    Star,
    WeaponItem
}
