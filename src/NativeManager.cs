/// <summary>
/// Holds the platform managers; Init chooses the one the native functions go through.
/// </summary>
public static class NativeManager
{
    public static AndroidNativeManager androidNativeManager;
    /// <summary> The platform manager in use, null where no platform manager exists. </summary>
    public static PlatformNativeManager platformNativeManager;

    public static void Init()
    {
        platformNativeManager = androidNativeManager;
    }
}
