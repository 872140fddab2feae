// What the player chose, carried across the xm game's scenes.
public static class xmGameData
{
    public static int selectChapterNum;
    public static int selectLevelNum;
    // The chapter that a pending payment buys (2, 3 or 4).
    public static int toPurchaseChapterid;
    // A crystal was found in the level.
    public static bool getCrystal;
}
