// Stand-in for the Unity engine (not Unity itself): Time, Application, PlayerPrefs, AssetBundle (a folder), assets,
// Resources, Debug, JsonUtility, Camera, Screen, Input (set by the host), plain components, yield instructions, Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; } = 1f / 30f;
}

public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

public static class Application
{
    static string persistent;

    // Default: a folder in the user's local data folder (or temp); created whenever asked for.
    public static string persistentDataPath
    {
        get
        {
            persistent ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.DoNotVerify) is { Length: > 0 } home ? home : Path.GetTempPath(), "SlidePuzzleStandIn");
            Directory.CreateDirectory(persistent);
            return persistent;
        }
        set => persistent = value;
    }

    public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    public static RuntimePlatform platform { get; } = RuntimePlatform.Android;
    public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;

    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

// Kept in persistentDataPath/PlayerPrefs.json, written on every Set; read again when the path changes or after Engine.Reset.
public static class PlayerPrefs
{
    sealed class Store { public Dictionary<string, int> ints = new(); public Dictionary<string, string> strings = new(); }

    static Store store;
    static string loadedFrom;

    static Store S
    {
        get
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (path != loadedFrom)
                store = (File.Exists(loadedFrom = path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), JsonUtility.options) : null) ?? new Store();
            return store;
        }
    }

    public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
    public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
    public static void SetInt(string key, int value) { S.ints[key] = value; Save(); }
    public static void SetString(string key, string value) { S.strings[key] = value; Save(); }

    public static void Save()
    {
        var s = S;
        File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s, JsonUtility.options));
    }
    internal static void Unload() => loadedFrom = null;
}

// A folder read as a bundle: asset names are its file paths, relative, lower case, with '/'.
public class AssetBundle : Object
{
    readonly Dictionary<string, string> files = new(StringComparer.Ordinal);

    public static AssetBundle LoadFromFile(string path)
    {
        if (!Directory.Exists(path))
        {
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }
        var bundle = new AssetBundle();
        foreach (var f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            bundle.files[Path.GetRelativePath(path, f).Replace('\\', '/').ToLowerInvariant()] = f;
        return bundle;
    }

    public T LoadAsset<T>(string name) where T : Object
    {
        if (name == null || !files.TryGetValue(name.ToLowerInvariant(), out var file)) return null;
        if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
        return (T)(Object)new TextAsset(File.ReadAllText(file));
    }
}

public class TextAsset : Object
{
    public TextAsset(string text) => this.text = text;
    public string text { get; }
}

public class Sprite : Object { }

public class AudioClip : Object { }

// Serves the assets the host registers by name, as a Resources folder would.
public static class Resources
{
    static readonly Dictionary<string, Object> assets = new();

    public static void Register(string name, Object asset) => assets[name] = asset;
    public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var o) ? o as T : null;
    internal static void Clear() => assets.Clear();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void Log(object message, Object context) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine(message);
    public static void LogWarning(object message, Object context) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine(message);
    public static void LogError(object message, Object context) => Console.WriteLine(message);
}

// System.Text.Json with public fields; null or empty text gives null/default.
public static class JsonUtility
{
    internal static readonly JsonSerializerOptions options = new() { IncludeFields = true };

    public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
    public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
}

// Orthographic; its transform position is the centre of the view, aspect = Screen.width / Screen.height.
public class Camera : Behaviour
{
    public float orthographicSize = 5f;

    public static Camera main => (Camera)Engine.behaviours.Find(b => b is Camera && b.isOn && !b.destroyed);   // first enabled active camera

    float HalfWidth => orthographicSize * Screen.width / Screen.height;

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * HalfWidth, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        return new Vector3(((p.x - c.x) / HalfWidth + 1f) * 0.5f * Screen.width, ((p.y - c.y) / orthographicSize + 1f) * 0.5f * Screen.height, p.z - c.z);
    }
}

public static class Screen
{
    public static int width { get; } = 1080;
    public static int height { get; } = 1920;
}

public enum KeyCode { Escape = 27 }

// Set by the host: mousePosition, mouseHeld (left button) and PressKey (the key is down during the next frame).
public static class Input
{
    static bool wasHeld;
    static readonly HashSet<KeyCode> pressed = new(), down = new();

    public static Vector3 mousePosition { get; set; }
    public static bool mouseHeld { get; set; }

    public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !wasHeld;

    public static void PressKey(KeyCode key) => pressed.Add(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);

    internal static void BeginFrame() { down.UnionWith(pressed); pressed.Clear(); }
    internal static void EndFrame() { wasHeld = mouseHeld; down.Clear(); }

    internal static void Clear()
    {
        mousePosition = Vector3.zero;
        mouseHeld = wasHeld = false;
        pressed.Clear();
        down.Clear();
    }
}

public class SpriteRenderer : Behaviour { public Sprite sprite; }

// A circle: two overlap when the distance of their world x,y is below the sum of the radii.
public class Collider2D : Behaviour { public float radius = 0.25f; }

// Nothing is drawn: a trigger set is handed to whoever listens (the host writes the alert it plays).
// As in the engine, a trigger set again in the same frame plays once.
public class Animator : Behaviour
{
    (int, string) last;
    public event Action<string> TriggerSet;

    public void SetTrigger(string name)
    {
        if (last == (Engine.frame, name)) return;
        last = (Engine.frame, name);
        TriggerSet?.Invoke(name);
    }
}

// No audio device: a sound played is written to the log.
public class AudioSource : Behaviour { public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("[Sound] " + clip.name); }

public static class Handheld { public static void Vibrate() => Debug.Log("[Vibrate]"); }

public class CanvasGroup : Behaviour { public float alpha = 1f; }

public class CanvasRenderer : Component { }

public sealed class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class WaitForEndOfFrame { }

public sealed class WaitForFixedUpdate { }

[AttributeUsage(AttributeTargets.Field)]
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type requiredComponent) { } }

// Active is set by the platform in use (the Play Games stand-in on Activate).
public static class Social
{
    public static ISocialPlatform Active { get; set; }
    public static ILocalUser localUser => Active.localUser;
}
