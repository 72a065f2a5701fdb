using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the scene as the host builds it and plays it as a person would, through the buttons and the pointer.
/// </summary>
static class Play
{
    public static GameManager Gm => GameManager.Instance;
    public static PlayScene Ps => PlayScene.Instance;
    public static PackageManager Pm => PackageManager.Instance;
    public static bool Showing(PopupName popup) => UIManager.Instance.IsShowing(popup);

    /// <summary>Settings for a test that starts on the main menu, with no how-to-play, tutorial or daily gift.</summary>
    public static readonly (string, int)[] Quiet =
    {
        (KeyString.KEY_FIRST_OPEN, 1), (KeyString.KEY_SETTING_HELP, 0), (KeyString.KEY_SETTING_TUTORIAL, 0),
        (KeyString.KEY_DAILY_GIFT, (DateTime.Today - DateTime.MinValue).Days),
    };

    public static string NewSave() => Path.Combine(Path.GetTempPath(), "slide-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>Writes the settings into the save folder, builds the scene on it and runs its first second.</summary>
    public static string Start(string save, params (string key, int value)[] prefs)
    {
        Directory.CreateDirectory(save);
        Application.persistentDataPath = save;
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
        Scene.Build(save);
        Engine.Run(1f);
        return save;
    }

    public static string Start(params (string key, int value)[] prefs) => Start(NewSave(), prefs);

    /// <summary>Opens a level from the level list, or a day of the daily challenge.</summary>
    public static void Level(PackType type, int level, bool challenge = false)
    {
        UIManager.Instance.HidePopup(PopupName.PopupResult);
        Gm.packType = type;
        Gm.pack = 1;
        if (challenge)
        {
            Ps.OnMainMenu();
            UIManager.Instance.HidePopup(PopupName.PopupMainMenu);
            Gm.level = level;
            Gm.isChallenge = true;
            Gm.PlayLevel(0);
            UIManager.Instance.ShowPopup(PopupName.PopupIngame);
        }
        else
        {
            Ps.SelectedLevel(level);
        }
        Engine.Run(0.2f);
    }

    /// <summary>Plays the moves of the level's solve file with the pointer.</summary>
    public static void Solve(int steps = int.MaxValue)
    {
        string pack = Gm.isChallenge ? Pm.GetChallengePackName(Gm.packType) : Pm.GetPackName(Gm.packType, Gm.pack);
        foreach (var move in global::Solve.GetSolve(Gm.level, pack).level)
        {
            if (steps-- == 0)
                return;
            Scene.Press(move.sx, move.sy, move.dir == "ROT" ? null : move.dir.ToLower());
            Engine.Run(0.2f);
        }
    }

    /// <summary>Runs frames until the condition holds (true) or the time is up (false).</summary>
    public static bool Until(Func<bool> condition, float seconds = 20)
    {
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            if (condition())
                return true;
            Engine.Step();
        }
        return condition();
    }
}
