// The xm game's run settings.
public static class xmGameSettings
{
    // The wave being fought: row "Wave<n>" of the spawn table.
    public static int m_currentGameWave = 1;
}
