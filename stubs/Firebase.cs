// Stand-in for Firebase (not the real Firebase; no server): the dependency check answers Available,
// analytics events are written to the log (Debug.Log), and remote config holds only the defaults the
// program sets (fetching completes at once with no server values). Remote config is locked because
// the game reaches it from a task continuation on a pool thread.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Debug.Log("[Analytics] " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("[Analytics] " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        readonly object value;

        internal ConfigValue(object value) { this.value = value; }

        public double DoubleValue { get { return value == null ? 0 : Convert.ToDouble(value); } }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        static FirebaseRemoteConfig()
        {
            Engine.Resetting += () => { lock (defaults) defaults.Clear(); };
        }

        public static void SetDefaults(IDictionary<string, object> values)
        {
            lock (defaults)
                foreach (var pair in values) defaults[pair.Key] = pair.Value;
        }

        public static Task FetchAsync() { return Task.CompletedTask; }

        // The completed (empty) fetch is activated.
        public static bool ActivateFetched() { return true; }

        public static ConfigValue GetValue(string key)
        {
            lock (defaults)
                return new ConfigValue(defaults.TryGetValue(key, out object value) ? value : null);
        }
    }
}
