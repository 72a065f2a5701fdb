/*
 * Plays levels 1 to 60 of each pack type, and days 1 to 10 of the daily challenge for three pack
 * types, by feeding each level's solve file through the pointer. It then checks that every run
 * ends on the result popup.
 */
using UnityEngine;
using Xunit;

public class LevelDataTests
{
    [Fact]
    public void EveryShippedLevelIsCompletedByItsSolveFile()
    {
        Play.Start(Play.Quiet);
        PlayerPrefs.SetInt(KeyString.KEY_REMOVE_ADS, 1);
        foreach (PackType type in System.Enum.GetValues(typeof(PackType)))
        {
            // Each type must have exactly one pack, because Play.Level always opens pack 1.
            Assert.Equal(1, Play.Pm.GetPackCount(type));
            for (int level = 1; level <= 60; level++)
                Completes(type, level, false);
        }
        foreach (var type in new[] { PackType.STAR, PackType.ROTATION, PackType.CLASSIC })
            for (int day = 1; day <= 10; day++)
                Completes(type, day, true);
    }

    static void Completes(PackType type, int level, bool challenge)
    {
        Play.Level(type, level, challenge);
        Assert.False(Play.Gm.CheckRollTheBall(true));
        Play.Solve();
        // The message names the pack type, number and mode that failed.
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)), $"{type} {level} {challenge}");
        UIManager.Instance.HidePopup(PopupName.PopupResult);
    }
}
