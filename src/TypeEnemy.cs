/// <summary>
/// Kinds of enemy. Each name is also the pooled object name and the prefab path
/// Resources/Prefabs/Enemy/<name>.
/// </summary>
public enum TypeEnemy
{
    Poisonmelon,
    Spidey,
    Badbat,
    Boss1,
    Boss2,
    Boss3,
    Booger,
    CaDinhDau,
    CaNgao,
    Cheese,
    Crysmush,
    Drillbird,
    Gungun,
    Handy,
    Hive,
    Octo,
    Redmush,
    Rockat,
    SoLong,
    Toxyc
}
