// A plain stand-in for Steam, which never runs here: it is never initialised, and every call
// answers as Steam does when it is not running.
public static class SteamManager
{
    public static bool Initialized => false;
}

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID();
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() => "";
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName) => false;
    }
}
