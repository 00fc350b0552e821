/// <summary>
/// The three tabs that SKGameManager.ChangeTab switches between.
/// </summary>
public enum PanelParent
{
    Home,
    MapLv,
    GamePlay
}
