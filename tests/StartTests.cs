/*
 * Builds the scene three times on one fresh save folder. The first start must open STAR level 1 in
 * game with the tutorial running, and the second must open the main menu. The third runs on pack
 * lists copied with an extra trailing newline, and CLASSIC pack 1 must still read as Andromeda and
 * be unlocked.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void FirstStartPlaysTheTutorialLevelAndALaterStartOpensTheMenu()
    {
        var save = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
        Scene.Build(save);
        Engine.Run(1f);
        var gm = GameManager.Instance;
        Assert.True(UIManager.Instance.IsShowing(PopupName.PopupIngame));
        Assert.Equal((PackType.STAR, 1), (gm.packType, gm.level));
        Assert.True(gm.tutorial.doingTutorial);

        // This uses the same save folder, so the build sees the state that the first start left
        // behind.
        Scene.Build(save);
        Engine.Run(1f);
        Assert.True(UIManager.Instance.IsShowing(PopupName.PopupMainMenu));

        // Pack lists saved with a newline at the end.
        string shipped = Application.streamingAssetsPath, packages = Path.Combine(save, "dataroot", "assets", "packages");
        Directory.CreateDirectory(packages);
        foreach (var list in Directory.GetFiles(Path.Combine(shipped, "dataroot", "assets", "packages"), "packagenames*"))
            File.WriteAllText(Path.Combine(packages, Path.GetFileName(list)), File.ReadAllText(list) + "\n");
        // The third build reads the copied lists instead of the shipped ones.
        Application.streamingAssetsPath = save;
        try
        {
            Scene.Build(save);
            Engine.Run(1f);
        }
        finally { Application.streamingAssetsPath = shipped; }
        Assert.Equal("Andromeda", PackageManager.Instance.GetPackDisplayName(PackType.CLASSIC, 1));
        Assert.True(PackageManager.Instance.IsPackUnlocked(PackType.CLASSIC, 1));
    }
}
