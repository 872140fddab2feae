/// <summary>
/// The kinds of menu: pause, in-game, fail and win.
/// </summary>
public enum MENUTYPE
{
    Pause,
    InGame,
    Fail,
    Win
}
