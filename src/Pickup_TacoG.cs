// The crystal goggles pickup: while they are on, the level's hidden crystals show. HUD puts them on
// (CrystalGogglesActivated, after its goggle glow) and takes them off when it closes.
public static class Pickup_TacoG
{
	public static bool GogglesActive;

	public static void CrystalGogglesActivated()
	{
		GogglesActive = true;
	}

	public static void CrystalGogglesDeactivated()
	{
		GogglesActive = false;
	}
}
