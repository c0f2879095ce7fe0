using System.Reflection;
using UnityEngine;
using Xunit;
using GameState = GameManager.GameState;
using GameTime = GameManager.GameTime;

/// <summary>The menu, and the quarters: their start, their roll of the play, and their end.</summary>
public class MatchTests
{
    [Fact]
    public void NewGameHidesTheMenuAndStartsTheDecisionPhase()
    {
        Play play = new Play("main");
        play.Run("menu new");

        Assert.False(Play.Find<Canvas>("MainMenuCanvas").enabled);
        Assert.Equal(GameState.DecisionForward, play.gameManager.gameState);
        Assert.Contains("state GameMenu -> DecisionForward", play.output);
    }

    [Theory]
    [InlineData("exit")]
    [InlineData("multi")]
    public void ExitAndMultiPlayerQuit(string button)
    {
        Play play = new Play("main");

        Assert.False(play.session.Run("menu " + button));
        Assert.True(Host.quit);
    }

    [Fact]
    public void APanelTapStartsTheFirstQuarterWithANewScoreAndARolledPlay()
    {
        Play play = new Play("main");
        play.gameManager.teammateGoals = 4;
        play.gameManager.teammateBehinds = 2;
        play.Run("tap ScoreboardTextPanel1");

        Assert.Equal(GameTime.FirstQuarter, play.gameManager.gameTime);
        Assert.Equal(GameState.DecisionForward, play.gameManager.gameState);
        Assert.Equal(0, play.gameManager.teammateGoals + play.gameManager.teammateBehinds);
        Assert.InRange(play.gameManager.minutesPlayedInQuarter, 1, 20);
    }

    [Fact]
    public void QuartersRunInTurnAndTheFourthGoesBackToThePregameMenu()
    {
        Play play = new Play("main");
        play.Run("tap ScoreboardTextPanel1");
        foreach (GameTime next in new[] { GameTime.SecondQuarter, GameTime.ThirdQuarter, GameTime.FourthQuarter, GameTime.Pregame })
        {
            EndQuarter(play);
            play.Run("wait 8");
            play.Run(Play.Any("ScoreboardTextPanel1").activeInHierarchy ? "tap ScoreboardTextPanel1" : "tap ScoreboardTextPanel4");
            Assert.Equal(next, play.gameManager.gameTime);
        }
        Assert.Equal(GameState.GameMenu, play.gameManager.gameState);
    }

    // Plays on to the half forward's mark, then ends the play with the ball on the ground and the
    // quarter's minutes run out.
    static void EndQuarter(Play play)
    {
        play.Run("wait 5", "tap PlayButtonCube", "wait 6");
        Assert.Equal(GameState.MarkTaken, play.gameManager.gameState);
        play.gameManager.minutesPlayedInQuarter = 20;
        play.gameManager.gameState = GameState.BallInPlay;
        play.ballState.hasHitGround = true;
        play.Run("wait 0.1");
    }

    [Fact]
    public void TheRolledPlayMatchesDefendersAndForwardsAndTheStreakMovesTheCount()
    {
        FieldInfo goalsInARow = typeof(GameManager).GetField("goalsInARow", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach ((int streak, int fewest, int most) in new[] { (0, 2, 3), (-2, 1, 2), (2, 3, 4) })
        {
            Play play = new Play("main");
            goalsInARow.SetValue(play.gameManager, streak);
            play.Run("tap ScoreboardTextPanel1");

            int defenders = play.gameManager.oppositionDefensivePlayers;
            Assert.InRange(defenders, fewest, most);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i < defenders, Play.Find<AflPlayer>("opposition" + i).canSpawnThisTime);
                Assert.Equal(i < defenders, Play.Find<AflPlayer>("teammate" + i).canSpawnThisTime);
            }
        }
    }

    [Fact]
    public void PastTwentyMinutesTheQuarterEndsAtTheMenuAndTheBannerClears()
    {
        Play play = new Play("main");
        play.Run("tap ScoreboardTextPanel1");
        EndQuarter(play);

        Assert.Equal(GameState.GameMenu, play.gameManager.gameState);
        Assert.Contains("banner Quarter Time", play.output);
        Assert.True(GameObject.Find("CountdownText") != null);
        play.Run("wait 3.1");
        Assert.Null(GameObject.Find("CountdownText"));
        play.Run("wait 5");
        Assert.True(Vector3.Distance(new Vector3(126, 14, 161), Camera.main.transform.position) < 5);
    }
}
