/// <summary>
/// Holds a static flag that Splash sets when the store reports purchases.
/// </summary>
public class csGameSettings
{
    public static bool itemsNotDelivered = false;
}
