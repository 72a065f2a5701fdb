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

        Scene.Build(save);
        Engine.Run(1f);
        Assert.True(UIManager.Instance.IsShowing(PopupName.PopupMainMenu));
    }
}
