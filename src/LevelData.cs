// A level of the level library: Index (regular and bonus levels count from 0 over the whole game,
// the prologue and butterfly levels within their chapter), its challenge, and what its briefing
// introduces ("Category_Name", or null for none).
public class LevelData
{
	public enum ChallengeTypes { Challenge, Training, Sneaky, Showoff, Speedy, Risky, Heroic, Bully, Greedy, Clever, Bonus, Butterflies }

	public int Index;
	public ChallengeTypes Challenge;
	public string FirstTimeDisplay;

	public LevelData(int index, ChallengeTypes challenge, string firstTimeDisplay)
	{
		Index = index;
		Challenge = challenge;
		FirstTimeDisplay = firstTimeDisplay;
	}
}
