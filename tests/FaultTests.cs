/*
 * Pins down rules about saved progress and tile shape: how best records change, whether an earned
 * hint pickup survives a restart, which packs a fresh save opens, and whether a bend accepts the
 * ball at both of its openings. Every test starts from Play.Start.
 */
using UnityEngine;
using Xunit;

public class FaultTests
{
    [Fact]
    public void TheFirstCompletionRecordsItsMovesAndOnlyFewerMovesOrMoreStarsChangeIt()
    {
        Play.Start(Play.Quiet);
        // Trace: 2 stars in 7 moves records (2, 7). Then 1 star in 4 moves keeps the 2 stars but
        // lowers the best to 4. Then 3 stars in 9 moves raises the stars to 3 and keeps the best
        // at 4, so the total is 3.
        Play.Pm.SaveLevel(PackType.CLASSIC, 1, 5, 2, 7);
        Play.Pm.SaveLevel(PackType.CLASSIC, 1, 5, 1, 4);
        Play.Pm.SaveLevel(PackType.CLASSIC, 1, 5, 3, 9);
        Assert.Equal((3, 4, 3), (Play.Pm.GetStar(PackType.CLASSIC, 1, 5), Play.Pm.GetBest(PackType.CLASSIC, 1, 5), Play.Pm.GetAllStar()));

        var daily = Play.Ps.panelDailyChallenge;
        daily.RenewData();
        daily.Init();
        daily.SaveLevel(PackType.STAR, 2, 6);
        Assert.Equal(6, daily.GetBest(PackType.STAR));
        // The daily record likewise drops from 6 moves to 5.
        daily.SaveLevel(PackType.STAR, 2, 5);
        Assert.Equal(5, daily.GetBest(PackType.STAR));
    }

    [Fact]
    public void AnEarnedHintPickupStaysEarnedAfterARestart()
    {
        string save = Play.Start(Play.Quiet);
        Play.Pm.SetSpecialEarned(PackType.STAR, 1, 8);
        Play.Start(save);
        Assert.True(Play.Pm.IsSpecialEarned(PackType.STAR, 1, 8));
    }

    [Fact]
    public void OnAFreshSaveOnlyStarAndClassicPackOneAreOpen()
    {
        Play.Start(Play.Quiet);
        Assert.True(Play.Pm.IsPackUnlocked(PackType.STAR, 1));
        Assert.True(Play.Pm.IsPackUnlocked(PackType.CLASSIC, 1));
        Assert.False(Play.Pm.IsPackUnlocked(PackType.MOVING, 1));
        Assert.False(Play.Pm.IsPackUnlocked(PackType.ROTATION, 1));
    }

    [Fact]
    public void ABendTakesTheBallInThroughEitherOpeningInEveryTurn()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.CLASSIC, 1);
        Tile bend = Play.Gm.board[1, 2];
        for (int turn = 0; turn < 4; turn++)
        {
            foreach (Direction side in bend.blockGO.GetOuts().ToArray())
                Assert.True(bend.blockGO.CanEnter(side), $"{(OrientationType)bend.block.pipeOrientation} from {side}");
            // Each pass turns both the block and its view. Afterwards the level must still solve
            // and the ball must roll through.
            bend.block.Rotate();
            bend.blockGO.Rotate(false, true, false);
        }
        Play.Solve();
        Assert.True(Play.Gm.CheckRollTheBall(true));
    }
}
