/*
 * Holds the remote config values used by the ad code. Start first registers defaults: 60 seconds
 * between interstitials, minimum level 3 and quick-play 0. It then checks Firebase dependencies
 * and fetches remote values only when they are available. GetConfigValue reads through the wrapped
 * FirebaseRemoteConfigManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    public const string key_ads_min_time_config = "ads_min_time_config";
    public const string key_ads_min_level_config = "ads_min_level_config";
    public const string key_ads_quick_play = "ads_quick_play_config";

    private static UnityEngine.Events.UnityAction yp;

    private static FirebaseManager m_Instance = null;

    FirebaseRemoteConfigManager m_FirebaseRemoteConfigManager = new FirebaseRemoteConfigManager();

    /// <summary>
    /// Creates a bare GameObject with this component if it is accessed before any instance has
    /// woken; Awake then sets the reference to the woken instance.
    /// </summary>
    public static FirebaseManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject().AddComponent<FirebaseManager>();
            }

            return m_Instance;
        }
    }

    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    private void Awake()
    {
        m_Instance = this;

    }

    // Use this for initialization
    void Start()
    {
        // Check for dependencies
        SetupDefaultConfigs();

        // The fetch runs only when the dependency check reports Available; any other status is
        // logged as an error.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                FetchData(()=> {
                    Debug.Log("Remote Config Callback");
                });
            }
            else
            {
                Debug.LogError(
                "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    public void SetupDefaultConfigs()
    {
        Dictionary<string, object> defaultConfigs = new Dictionary<string, object>();

        // Defaults are stored as ints, while AdmobController reads them as DoubleValue.
        defaultConfigs.Add(key_ads_min_time_config, 60);
        defaultConfigs.Add(key_ads_min_level_config, 3);
        defaultConfigs.Add(key_ads_quick_play, 0);
        m_FirebaseRemoteConfigManager.SetupDefaultConfigs(defaultConfigs);
    }

    public void FetchData(UnityEngine.Events.UnityAction successCallback)
    {
        m_FirebaseRemoteConfigManager.FetchData(successCallback);
    }

    public Firebase.RemoteConfig.ConfigValue GetConfigValue(string key)
    {
        return m_FirebaseRemoteConfigManager.GetValues(key);
    }
}
