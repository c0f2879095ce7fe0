/*
 * Drives the main scene through the Play helper's text commands (menu, wait, drag, tap) and checks
 * the decision phase before a play: the paths dragged for forwards, the countdown into the first
 * mark, the tutorial's steps and its timeout. Each test builds its own Play, which points Console
 * output at a fresh writer, so checks on play.output see only that test's "banner" and "state A ->
 * B" lines. State is read back from GameManager, BallState and scene objects found by name or tag.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using GameState = GameManager.GameState;

/// <summary>The decision phase before a play, and the tutorial.</summary>
public class DecisionTests
{
    /// <summary>
    /// Path markers carry the playerPath tag and hang under the player they belong to, so filtering
    /// on the parent's name gives one player's markers.
    /// </summary>
    static GameObject[] Markers(string player) =>
        GameObject.FindGameObjectsWithTag("playerPath").Where(m => m.transform.parent.name == player).ToArray();

    [Fact]
    public void ADragLaysALeadAndPlayCountsDownToTheHalfForwardsMark()
    {
        Play play = new Play("main");
        play.Run("menu new", "wait 5");
        Vector3 start = GameObject.Find("teammate0").transform.position;
        // Three drag points run diagonally up and left from the player, 1, 5 and 10 units out on
        // both x and z.
        play.Run("drag teammate0 " + Play.Point(start.x - 1, start.z + 1) + " " + Play.Point(start.x - 5, start.z + 5) + " " + Play.Point(start.x - 10, start.z + 10));

        AflPlayer forward = Play.Find<AflPlayer>("teammate0");
        // The three dragged points leave only two path points, at least 4 apart, yet three markers
        // are drawn for the player.
        Assert.Equal(2, forward.playerPath.Count);
        Assert.True(Vector3.Distance(forward.playerPath[0], forward.playerPath[1]) > 4);
        Assert.Equal(3, Markers("teammate0").Length);
        // The null-conditional guards markers with no material; exactly one marker may wear the
        // home team material.
        Assert.Single(Markers("teammate0"), m => m.GetComponent<Renderer>().material?.name == "hometeammaterial");

        // Six seconds cover the 3, 2, 1, GO countdown and the move from Countdown to MarkTaken,
        // which must follow in that order.
        play.Run("tap PlayButtonCube", "wait 6");
        Assert.Matches("banner 3\\s+banner 2\\s+banner 1\\s+banner GO\\s+state Countdown -> MarkTaken", play.output);
        Assert.Equal(GameState.MarkTaken, play.gameManager.gameState);
        Assert.Equal("HalfForward", play.ballState.playerWithBallName);
        Assert.Equal("HalfForward", play.gameManager.ball.transform.parent.name);
        // Once the play has started, no path markers remain anywhere in the scene.
        Assert.Empty(GameObject.FindGameObjectsWithTag("playerPath"));
    }

    [Fact]
    public void ANewDragReplacesOnlyThatPlayersPath()
    {
        Play play = new Play("main");
        play.Run("menu new", "wait 5");
        // An away player spawned in front of teammate1 would take the press.
        play.SendAwayAllBut("teammate0", "teammate1");
        Vector3 first = GameObject.Find("teammate0").transform.position;
        Vector3 second = GameObject.Find("teammate1").transform.position;
        // teammate0 gets a one-point path and teammate1 one to its right; then teammate0 is
        // dragged again, this time with two points.
        play.Run("drag teammate0 " + Play.Point(first.x - 6, first.z + 1));
        play.Run("drag teammate1 " + Play.Point(second.x + 6, second.z));
        play.Run("drag teammate0 " + Play.Point(first.x - 6, first.z - 1) + " " + Play.Point(first.x - 12, first.z - 2));

        // Three markers and a path ending near first.x - 12 show that the second drag replaced
        // teammate0's first path, while teammate1 keeps the two markers of its single-point drag.
        Assert.Equal(3, Markers("teammate0").Length);
        Assert.InRange(Play.Find<AflPlayer>("teammate0").playerPath[1].x, first.x - 12.5f, first.x - 11.5f);
        Assert.Equal(2, Markers("teammate1").Length);
    }

    [Fact]
    public void TheTutorialsSixStepsEndWithTheDemoPlayersAndBallPutBack()
    {
        Play play = new Play("main");
        play.Run("menu new", "wait 5");
        // This is saved before the tutorial so that the end can check the demo player was put
        // back; Assert.Equal goes through Equals, which compares the components exactly, not
        // within the loose tolerance of ==.
        Vector3 demo = GameObject.Find("teammate1").transform.position;
        play.Run("tap InstructionButtonCube");
        Assert.Equal(GameState.Instructions, play.gameManager.gameState);

        // Five taps, each followed by half a second, walk through steps one to five, and the state
        // stays Instructions after every one.
        for (int step = 1; step < 6; step++)
        {
            play.Run("tap 50 30", "wait 0.5");
            Assert.Equal(GameState.Instructions, play.gameManager.gameState);
        }
        // During the demo the ball is with teammate1; the sixth tap ends the tutorial and hands
        // the ball back to the half forward.
        Assert.Equal("teammate1", play.ballState.playerWithBallName);
        play.Run("tap 50 30");

        Assert.Equal(GameState.DecisionForward, play.gameManager.gameState);
        Assert.Equal(demo, GameObject.Find("teammate1").transform.position);
        Assert.Equal("HalfForward", play.ballState.playerWithBallName);
        Assert.Equal("HalfForward", play.gameManager.ball.transform.parent.name);
    }

    [Fact]
    public void ATutorialStepMovesOnByItselfAfterTenSeconds()
    {
        Play play = new Play("main");
        // One second after the tutorial opens, its first step's text is on the board.
        play.Run("menu new", "wait 5", "tap InstructionButtonCube", "wait 1");
        TextMesh board = Play.Find<TextMesh>("GoalText");
        Assert.StartsWith("You are playing", board.text);
        // At 9 seconds the first step is still shown and at 10.5 the next one is, so the step
        // times out between those two marks.
        play.Run("wait 8");
        Assert.StartsWith("You are playing", board.text);
        play.Run("wait 1.5");
        Assert.StartsWith("Each play", board.text);
    }

    [Fact]
    public void TheFirstPlayBoardShowsInTheFirstDecisionPhaseAndATapHidesIt()
    {
        Play play = new Play("main");
        // After four seconds of the new game's decision phase the first-play board is up; tapping
        // its text removes the cube, so Find no longer returns it.
        play.Run("menu new", "wait 4");

        Assert.NotNull(GameObject.Find("InstructionCube"));
        Assert.StartsWith("Play starts after", Play.Find<TextMesh>("GoalText").text);
        play.Run("tap GoalText");
        Assert.Null(GameObject.Find("InstructionCube"));
    }
}
