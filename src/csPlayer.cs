/*
 * The player character as csGameManager.Player: what the screens and the maze switch on it (the
 * hat, the power-ups bought for the rest of the level, the maze items) and its state.
 */
using System.Collections.Generic;

public class csPlayer
{
	public bool HasDied;
	public bool IsIdle = true;
	public readonly List<string> ActivePowerups = new List<string>();
	public readonly List<int> UsedItems = new List<int>();

	public void ActivateHat(string name)
	{
		csGameManager.ActiveHat = name;
	}

	public void ActivateInfiniGhost()
	{
		ActivePowerups.Add("Ghost");
	}

	public void ActivateInfiniHulk()
	{
		ActivePowerups.Add("Rampage");
	}

	public void ActivateInfiniLightning()
	{
		ActivePowerups.Add("Flash");
	}

	public void ActivateInfiniWelkUniform()
	{
		ActivePowerups.Add("WelkUniform");
	}

	// All four power-ups at once.
	public void ActivateMightyMuck()
	{
		ActivateInfiniGhost();
		ActivateInfiniHulk();
		ActivateInfiniLightning();
		ActivateInfiniWelkUniform();
	}

	public void UseItem(int item)
	{
		UsedItems.Add(item);
	}
}
