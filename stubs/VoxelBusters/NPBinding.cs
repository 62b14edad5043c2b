// Stand-in for Voxel Busters Cross-Platform Native Plugins (sign-in): NPBinding and a plain GameServices with a local user and achievements kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static readonly GameServices GameServices = new GameServices();
    public static readonly CloudServices CloudServices = new CloudServices();
}

namespace VoxelBusters.NativePlugins
{
    public class GameServices
    {
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public readonly LocalUser LocalUser = new LocalUser();

        public bool IsAvailable()
        {
            return true;
        }

        public void LoadAchievements(Action<Achievement[], string> onCompletion)
        {
            onCompletion(achievements.Values.ToArray(), null);
        }

        public void ReportProgressWithGlobalID(string globalID, double percentageCompleted, Action<bool, string> onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                onCompletion(false, "The local user is not authenticated.");
                return;
            }
            Achievement a;
            if (!achievements.TryGetValue(globalID, out a)) achievements[globalID] = a = new Achievement { GlobalIdentifier = globalID };
            a.PercentageCompleted = Math.Max(a.PercentageCompleted, Math.Min(100, percentageCompleted));
            Debug.Log("[GameServices] achievement progress " + a);
            onCompletion(true, null);
        }
    }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            // Sign-in always succeeds at once here, with no platform prompt, unlike the plugin,
            // which goes through the device's game service.
            IsAuthenticated = true;
            onCompletion(true, null);
        }
    }

    public class Achievement
    {
        public string GlobalIdentifier { get; internal set; }

        public double PercentageCompleted { get; internal set; }

        public override string ToString()
        {
            return GlobalIdentifier + ": " + PercentageCompleted + "%";
        }
    }
}
