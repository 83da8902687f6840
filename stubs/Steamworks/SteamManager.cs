// Stand-in for Steamworks.NET's SteamManager (global namespace): no Steam client runs here, so it never initializes.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}
