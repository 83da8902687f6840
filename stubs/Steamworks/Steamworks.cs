// Stand-in for Steamworks.NET: the plain stand-in of a sign-in/achievement service. No Steam client runs here,
// so a real app id always asks for a relaunch through Steam and nothing else answers. Not Steamworks' code.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public static class SteamAPI
    {
        public static bool RestartAppIfNecessary(AppId_t appId) => appId.m_AppId != 0;
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => "";
    }

    public static class SteamUserStats
    {
        public static bool ResetAllStats(bool achievementsToo) => false;

        public static bool SetAchievement(string name) => false;

        public static bool StoreStats() => false;
    }
}
