// A level's challenge as Load lists it: its name, what it asks, its reward and goal, and two counts.
public class ChallangeData
{
	public string Name;
	public string Description;
	public string Reward;
	public string Goal;
	public int Count;
	public int Progress;

	public ChallangeData(string name, string description, string reward, string goal, int count, int progress)
	{
		Name = name;
		Description = description;
		Reward = reward;
		Goal = goal;
		Count = count;
		Progress = progress;
	}
}
