/*
 * Runs the contest test scene, where each tap launches the ball and testManager moves both teams
 * to the next entry of TestStartingPositions after a mark. Launch clears every player away from
 * the landing spot and can stand teammate1 on it, so each test chooses between a mark and a
 * dropped ball. The tests check the layout order, the wrap back to the first entry, and that a
 * dropped ball does not block a later mark.
 */
using System.Reflection;
using Assets.TestScene;
using UnityEngine;
using Xunit;
using GameState = GameManager.GameState;

/// <summary>The contest test scene that testManager runs.</summary>
public class TestSceneTests
{
    // Launches the ball with every player well away, then stands teammate1 where it comes down,
    // for a mark, or leaves it to drop.
    static void Launch(Play play, bool mark)
    {
        play.Run("tap 50 30");
        Assert.Equal(GameState.BallInPlay, play.gameManager.gameState);
        play.Run("wait 0.5");
        Vector3 spot = play.ballState.ballTargetJumpingHeight;
        foreach (string name in new[] { "teammate1", "teammate2", "teammate3", "opponent1", "opponent2", "opponent3" })
        {
            // Moving all six players to z = 140 keeps them out of the contest, so only the
            // placement below decides the outcome.
            GameObject.Find(name).transform.position = new Vector3(0, 0.01f, 140);
        }
        if (mark)
        {
            GameObject.Find("teammate1").transform.position = new Vector3(spot.x, 0.01f, spot.z);
        }
        // A mark ends in MarkTaken and an untouched ball ends in DecisionForward. RunUntil gives
        // up at its limit of 6, and then the assert fails.
        Assert.True(play.RunUntil(() => play.gameManager.gameState == (mark ? GameState.MarkTaken : GameState.DecisionForward), 6));
    }

    [Fact]
    public void EachClickLaunchesTheBallAndAMarkBringsTheNextLayoutTwoSecondsLater()
    {
        Play play = new Play("test");
        Launch(play, true);
        Assert.Equal(new Vector3(53, 0, 23), play.ballState.ballTargetLowHitGround);
        TestStartingPositions layouts = new TestStartingPositions();

        play.Run("wait 1.9");
        Assert.NotEqual(GameState.DecisionForward, play.gameManager.gameState);
        play.Run("wait 0.2");
        // The state changes between 1.9 and 2.1 seconds after the mark, and by then the first
        // layout has been applied.
        Assert.Equal(GameState.DecisionForward, play.gameManager.gameState);
        Assert.Equal(layouts.startingPositionsList[0].teammate1, Play.Find<AflPlayer>("teammate1").startingPosition);
        Assert.Equal(layouts.startingPositionsList[0].opponent1, Play.Find<AflPlayer>("opponent1").startingPosition);

        testManager manager = Play.Find<testManager>("TestManager");
        // Setting the private index to the last entry makes the next mark step past the end of the
        // list.
        typeof(testManager).GetField("currentTestStartingPosition", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, layouts.startingPositionsList.Count - 1);
        Launch(play, true);
        play.Run("wait 2.1");
        // The index wraps, so the first layout comes back after the last one.
        Assert.Equal(layouts.startingPositionsList[0].teammate1, Play.Find<AflPlayer>("teammate1").startingPosition);
        Assert.DoesNotContain("Exception", play.output);
    }

    [Fact]
    public void AfterADroppedBallTheNextLaunchCanStillBeMarked()
    {
        Play play = new Play("test");
        Launch(play, false);
        Launch(play, true);
        play.Run("wait 2.1");

        Assert.Equal(new TestStartingPositions().startingPositionsList[0].teammate1, Play.Find<AflPlayer>("teammate1").startingPosition);
    }
}
