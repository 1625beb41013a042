// The bundle version, which Unity projects generate from the player settings.
public static class CurrentBundleVersion
{
    public static string version = "1.0";
}
