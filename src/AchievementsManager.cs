// The game's achievement tracker: each statistic the game reports (PostLevelMenu reports
// "LevelsReplayed") keeps its highest value, the progress its achievements are scored on.
using System.Collections.Generic;

public static class AchievementsManager
{
	public static Dictionary<string, int> Progress = new Dictionary<string, int>();

	public static void CheckForAchievement(string id, int value)
	{
		int best;
		if (!Progress.TryGetValue(id, out best) || value > best)
			Progress[id] = value;
	}
}
