/// <summary>
/// Kinds of map object. Each name is also the pooled object name and the prefab path
/// Resources/Prefabs/Objects/<name>.
/// </summary>
public enum TypeObjects
{
    None,
    Cuato,
    Chuy,
    PadMove,
    Padmove2,
    Padmove3,
    Riu,
    DemBoss,
    MayDapNgang,
    MayDapDoc,
    MayDapDocBoss,
    Spring,
    Rock,
    HideItem,
    Egg,
    Target,
    GunPlayer,
    ShowTips,
    HuongDan,
    NguyHiem,
    Chong,
    BreakBar,
    Canon,
    CheckPoint,
    CheckWin,
    Cuabe,
    Fire,
    Fireball,
    HideBar,
    MuiKhoan
}
