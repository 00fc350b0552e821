/// <summary>
/// Game states; Play is the only value this enum declares.
/// </summary>
public enum StateGame
{
    Play
}
