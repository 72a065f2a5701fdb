/*
 * Plays single scenes through the shared Play, Scene and Engine helpers and checks the game model
 * and panels afterwards. It covers menu navigation, sliding and rotating tiles, stars rated by
 * moves or by collection, moving mode, the tutorial and the hint. Input goes in through
 * Scene.Press and Scene.Click. Engine.Run gives animations time to finish before assertions read
 * positions or popups.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Hints held in the save, read afresh on each use.
    /// </summary>
    static int Hints => Play.Pm.GetHint();

    [Fact]
    public void ChoosingAModeOnTheMainMenuOpensItsPackList()
    {
        Play.Start(Play.Quiet);
        Assert.True(Play.Showing(PopupName.PopupMainMenu));
        Scene.Click("classic");
        Assert.False(Play.Showing(PopupName.PopupMainMenu));
        Assert.True(Play.Showing(PopupName.PopupSelectPack));
        Assert.Equal(PackType.CLASSIC, Play.Gm.packType);
    }

    [Fact]
    public void SlidingATileIntoTheBlankSwapsThemAndCountsAMove()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.CLASSIC, 1);
        Block moving = Play.Gm.board[1, 2].block;
        // This upward swipe counts no move: the counter ends at 1, from the downward slide of
        // (1,2) into the blank, which lands at (1,3).
        Scene.Press(1, 1, "up");
        Scene.Press(1, 2, "down");
        // The 0.3 s let the slide finish, so the view's grid coordinates and its y position match
        // the new tile.
        Engine.Run(0.3f);
        Assert.Same(moving, Play.Gm.board[1, 3].block);
        Assert.Equal((int)OrientationType.Blank, Play.Gm.board[1, 2].block.pipeOrientation);
        Assert.Equal((1, 3), (Play.Gm.board[1, 3].blockGO.x, Play.Gm.board[1, 3].blockGO.y));
        Assert.Equal(Play.Gm.board[1, 3].pos.y, Play.Gm.board[1, 3].blockGO.transform.position.y);
        Assert.Equal("1", Play.Ps.panelIngame.textMove.text);
    }

    [Fact]
    public void CompletingALevelSavesItUnlocksTheNextAndShowsTheResult()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.CLASSIC, 1);
        var log = JobTests.Log(() => { Play.Solve(); Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult))); });
        Assert.Contains("[Vibrate]", log);
        Assert.Equal("FR_Win", Play.Gm.ball.anim.AnimationState.current);
        Assert.Equal((3, 2), (Play.Pm.GetStar(PackType.CLASSIC, 1, 1), Play.Pm.GetBest(PackType.CLASSIC, 1, 1)));
        Assert.True(Play.Pm.IsLevelUnlocked(PackType.CLASSIC, 1, 2));
        Assert.False(Play.Pm.IsLevelUnlocked(PackType.CLASSIC, 1, 3));
        Engine.Run(2);
        // 3 stars out of 180 is 1.67%, shown as "1.7%" once 2 s have passed.
        Assert.Equal("1.7%", Play.Ps.panelResult.textProgress.text);
        Assert.All(Play.Ps.panelResult.stars, star => Assert.True(star.activeSelf));

        Scene.Click("next");
        Assert.Equal(2, Play.Gm.level);
        Assert.Equal("-", Play.Ps.panelIngame.textBest.text);
        Assert.Equal(2, PlayerPrefs.GetInt(KeyString.KEY_QUICK_PLAY_LEVEL, 0));
        // Asking for block data of level 61 in this pack gives null.
        Assert.Null(BlockInfo.GetBlock(61, Play.Pm.GetPackName(PackType.CLASSIC, 1)));
    }

    [Fact]
    public void StarsRateByMovesOutsideStarMode()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.CLASSIC, 2);
        Scene.Press(1, 0, "down");
        Scene.Press(1, 1, "up");
        Assert.Equal(2, Play.Gm.moves);
        // Two moves light only the first two stars, and the finished level then saves just 1 star.
        Assert.Equal(new[] { true, true, false }, Play.Ps.panelIngame.stars.ConvertAll(s => s.activeSelf));
        Play.Solve();
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)));
        Assert.Equal(1, Play.Pm.GetStar(PackType.CLASSIC, 1, 2));
    }

    [Fact]
    public void StarModeScoresTheStarsTheBallCollects()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.STAR, 1);
        Assert.All(Play.Ps.panelIngame.stars, star => Assert.False(star.activeSelf));
        Play.Solve();
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)));
        Assert.Equal(3, Play.Ps.panelIngame.currentStar);
        Assert.All(Play.Ps.panelIngame.stars, star => Assert.True(star.activeSelf));
        Assert.Equal(3, Play.Pm.GetStar(PackType.STAR, 1, 1));
        Assert.Equal(3, Play.Pm.GetAllStar());
    }

    [Fact]
    public void ATapTurnsARotatableTileAndCountsAMove()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.ROTATION, 1);
        // A tap on (1,1) leaves it a BendLT and counts no move, while the tap on (2,2) turns it
        // into a vertical straight and counts one.
        Scene.Press(1, 1, null);
        Assert.Equal(((int)OrientationType.BendLT, 0), (Play.Gm.board[1, 1].block.pipeOrientation, Play.Gm.moves));
        Scene.Press(2, 2, null);
        Engine.Run(0.3f);
        Assert.Equal(((int)OrientationType.Straight1, 1), (Play.Gm.board[2, 2].block.pipeOrientation, Play.Gm.moves));
        Assert.Equal(new[] { Direction.TOP, Direction.DOWN }, Play.Gm.board[2, 2].blockGO.GetOuts());
        // Outside the tutorial, this left swipe on (3,1) finishes the level.
        Scene.Press(3, 1, "left");
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)));
    }

    [Fact]
    public void MovingModeLosesOnATileItCannotEnterAndWinsOnAPath()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.MOVING, 1);
        // The ball first plays its lose animation, then leaves it, and no result shows until the
        // path is solved.
        Assert.True(Play.Until(() => Play.Gm.ball.anim.AnimationState.current == "FR_Lose"));
        Assert.True(Play.Until(() => Play.Gm.ball.anim.AnimationState.current != "FR_Lose"));
        Assert.False(Play.Showing(PopupName.PopupResult));
        Play.Solve();
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)));
        Assert.Equal("FR_Win", Play.Gm.ball.anim.AnimationState.current);
    }

    [Fact]
    public void TheTutorialTakesOnlyTheMoveItShows()
    {
        // With the help setting at 0 the game opens in the tutorial, where a swipe other than the
        // one shown counts nothing.
        Play.Start((KeyString.KEY_SETTING_HELP, 0));
        Assert.True(Play.Gm.tutorial.doingTutorial);
        Scene.Press(0, 3, "right");
        Assert.Equal(0, Play.Gm.moves);
        Play.Solve();
        Assert.False(Play.Gm.tutorial.doingTutorial);
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)));

        Play.Level(PackType.CLASSIC, 1);
        Assert.Equal(1, Play.Gm.tutorial.currentId);
        // One solving step advances the tutorial id, from 1 to 2 here. After the Rotation 1 step
        // the id reads 4 and the tutorial is still running.
        Play.Solve(1);
        Assert.Equal(2, Play.Gm.tutorial.currentId);
        Play.Level(PackType.ROTATION, 1);
        Scene.Press(3, 1, "left");
        Assert.Equal(0, Play.Gm.moves);
        Play.Solve(1);
        Assert.Equal(4, Play.Gm.tutorial.currentId);
        Assert.True(Play.Gm.tutorial.doingTutorial);
    }

    [Fact]
    public void AHintIsSpentToRestartTheLevelAndShowItsSolution()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.CLASSIC, 1);
        // With no hints, the hint button first shows the waiting popup and then grants one hint.
        Scene.Click("hint");
        Assert.True(Play.Showing(PopupName.PopupWaiting));
        Assert.True(Play.Until(() => Hints == 1));

        Scene.Press(1, 2, "down");
        // Spending that hint restarts the level. The hint count and the move count both drop to 0,
        // and the solution starts with (1,2) to (1,3), then (1,1) to (1,2).
        Scene.Click("hint");
        Assert.Equal((0, 0), (Hints, Play.Gm.moves));
        Assert.True(Play.Gm.tutorial.doingSolve);
        Assert.True(Play.Gm.tutorial.IsCorrect(1, 2, 1, 3));
        Play.Solve(1);
        Assert.True(Play.Gm.tutorial.IsCorrect(1, 1, 1, 2));
        Play.Solve();
        Assert.False(Play.Gm.tutorial.doingTutorial);
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)));
    }
}
