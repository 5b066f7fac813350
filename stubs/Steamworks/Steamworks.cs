// Stand-in for Steamworks.NET and its SteamManager script: an in-memory sign-in/achievements client the host switches (no ownership or licences).
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    /// <summary>Host-facing switch board of the stand-in client (not part of Steamworks.NET).</summary>
    public static class SteamStandIn
    {
        /// <summary>Whether the client is running and signed in; SteamManager.Initialized answers it.</summary>
        public static bool ClientRunning;
        /// <summary>The signed-in account's 64-bit id (SteamUser.GetSteamID().m_SteamID).</summary>
        public static ulong AccountId;
        internal static readonly HashSet<string> achievements = new HashSet<string>(), storedAchievements = new HashSet<string>();
        internal static readonly Dictionary<string, object> stats = new Dictionary<string, object>(), storedStats = new Dictionary<string, object>();
        /// <summary>Achievements and stats as last sent by StoreStats (what the service has recorded).</summary>
        public static IReadOnlyCollection<string> StoredAchievements => storedAchievements;
        public static IReadOnlyDictionary<string, object> StoredStats => storedStats;
        /// <summary>Client down, no account, no achievements or stats.</summary>
        public static void Reset()
        {
            ClientRunning = false; AccountId = 0;
            achievements.Clear(); storedAchievements.Clear(); stats.Clear(); storedStats.Clear();
        }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() => m_SteamID.ToString();
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID(SteamStandIn.ClientRunning ? SteamStandIn.AccountId : 0);
    }

    /// <summary>Every call fails (returns false, changes nothing) while the client is not running.</summary>
    public static class SteamUserStats
    {
        static bool Up => SteamStandIn.ClientRunning;
        public static bool SetAchievement(string pchName) { if (!Up || pchName == null) return false; SteamStandIn.achievements.Add(pchName); return true; }
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = Up && pchName != null && SteamStandIn.achievements.Contains(pchName);
            return Up && pchName != null;
        }
        public static bool SetStat(string pchName, int nData) { if (!Up || pchName == null) return false; SteamStandIn.stats[pchName] = nData; return true; }
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            if (!Up || pchName == null) return false;
            if (SteamStandIn.stats.TryGetValue(pchName, out object v)) pData = v is float f ? (int)f : (int)v;
            return true;
        }
        /// <summary>Sends the current achievements and stats to the (in-memory) service.</summary>
        public static bool StoreStats()
        {
            if (!Up) return false;
            SteamStandIn.storedAchievements.Clear(); SteamStandIn.storedAchievements.UnionWith(SteamStandIn.achievements);
            SteamStandIn.storedStats.Clear(); foreach (var p in SteamStandIn.stats) SteamStandIn.storedStats[p.Key] = p.Value;
            return true;
        }
    }
}

/// <summary>The SteamManager script that ships with Steamworks.NET (global namespace): starts the client; here it
/// only reports whether the stand-in client is up.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => Steamworks.SteamStandIn.ClientRunning;
}
