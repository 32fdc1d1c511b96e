/// <summary>
/// Holds the current language name, "english" until something sets it.
/// </summary>
public static class Localization
{
    public static string language = "english";
}
