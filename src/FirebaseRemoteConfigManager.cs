using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine.Events;

/// <summary>
/// Sets the remote config defaults, fetches and activates the values, and reads them by key.
/// </summary>
public class FirebaseRemoteConfigManager
{
    public void SetupDefaultConfigs(Dictionary<string, object> defaults)
    {
        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public void FetchData(UnityAction successCallback)
    {
        FirebaseRemoteConfig.FetchAsync().ContinueWith(task =>
        {
            FirebaseRemoteConfig.ActivateFetched();
            successCallback();
        });
    }

    public ConfigValue GetValues(string key)
    {
        return FirebaseRemoteConfig.GetValue(key);
    }
}
