/*
 * Checks the menu and the quarter cycle by driving the main scene with Play commands, and where a
 * path is slow to reach by input, by setting GameManager fields or calling its private members
 * through reflection. EndQuarter is the shared step: it plays to a mark with the quarter's minutes
 * spent and kicks the ball away so that the quarter closes, and chaining it walks a match through
 * all four quarters. The roll tests seed UnityEngine.Random before each call to randomizePlays, so
 * every pass of their loops is repeatable.
 */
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

        // The menu canvas stays in the scene but is disabled.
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

        // Both buttons make session.Run return false and set Host.quit; Play.Run drops that return
        // value, so the session is called directly.
        Assert.False(play.session.Run("menu " + button));
        Assert.True(Host.quit);
    }

    [Fact]
    public void APanelTapStartsTheFirstQuarterWithANewScoreAndARolledPlay()
    {
        Play play = new Play("main");
        // A score set beforehand must be cleared by the panel tap, which the zero sum of goals and
        // behinds checks.
        play.gameManager.teammateGoals = 4;
        play.gameManager.teammateBehinds = 2;
        play.Run("tap ScoreboardTextPanel1");

        Assert.Equal(GameTime.FirstQuarter, play.gameManager.gameTime);
        Assert.Equal(GameState.DecisionForward, play.gameManager.gameState);
        Assert.Equal(0, play.gameManager.teammateGoals + play.gameManager.teammateBehinds);
        // The play rolled when the quarter starts moves the quarter clock on by 1 to 20 minutes.
        Assert.InRange(play.gameManager.minutesPlayedInQuarter, 1, 20);
    }

    [Fact]
    public void QuartersRunInTurnAndTheFourthGoesBackToThePregameMenu()
    {
        Play play = new Play("main");
        play.Run("tap ScoreboardTextPanel1");
        // Each pass ends the current quarter and expects the next one, and after the fourth
        // quarter the clock goes back to Pregame.
        foreach (GameTime next in new[] { GameTime.SecondQuarter, GameTime.ThirdQuarter, GameTime.FourthQuarter, GameTime.Pregame })
        {
            EndQuarter(play);
            // Eight seconds let the quarter-time banner clear and the camera settle before the
            // next panel is tapped.
            play.Run("wait 8");
            // Which panel starts the next quarter depends on which one is active, so Any, which
            // also finds inactive objects, is used to ask.
            play.Run(Play.Any("ScoreboardTextPanel1").activeInHierarchy ? "tap ScoreboardTextPanel1" : "tap ScoreboardTextPanel4");
            Assert.Equal(next, play.gameManager.gameTime);
        }
        Assert.Equal(GameState.GameMenu, play.gameManager.gameState);
    }

    // Plays on to the half forward's mark with the quarter's minutes run out, and kicks the ball
    // where nobody can reach it.
    static void EndQuarter(Play play)
    {
        // Five seconds of decision phase, the play button and six more seconds bring play to the
        // half forward's mark.
        play.Run("wait 5", "tap PlayButtonCube", "wait 6");
        Assert.Equal(GameState.MarkTaken, play.gameManager.gameState);
        // With the minutes at 20, the next roll ends the quarter, as
        // TheRollStopsAtTheEndOfTheQuarter checks.
        play.gameManager.minutesPlayedInQuarter = 20;
        play.Run("tap 95 55");
        // RunUntil steps frame by frame for up to six seconds and gives false, failing the assert,
        // if the menu never comes.
        Assert.True(play.RunUntil(() => play.gameManager.gameState == GameState.GameMenu, 6));
    }

    [Fact]
    public void TheRolledPlayMatchesDefendersAndForwardsAndTheStreakMovesTheCount()
    {
        // goalsInARow is private, so it is set and read back through reflection.
        FieldInfo goalsInARow = typeof(GameManager).GetField("goalsInARow", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (int streak in new[] { 0, -2, 2 })
        {
            Play play = new Play("main");
            // Streaks 0, -2 and 2 cover no run, an away run and a home run.
            goalsInARow.SetValue(play.gameManager, streak);
            play.Run("tap ScoreboardTextPanel1");

            // The count follows the streak as it stands when the play is given: fewer defenders
            // while the away side is on a run, more while the home side is.
            int streakThen = (int)goalsInARow.GetValue(play.gameManager);
            int defenders = play.gameManager.oppositionDefensivePlayers;
            // A streak of 2 or more shifts the range down by one, and -2 or less shifts it up by
            // one; for example, streak -2 gives bonus 1 and 1 to 2 defenders, and streak 2 gives
            // bonus -1 and 3 to 4.
            int bonus = streakThen < -1 ? 1 : (streakThen > 1 ? -1 : 0);
            Assert.InRange(defenders, 2 - bonus, 3 - bonus);
            // Players 0, 1 and 2 on each side may spawn exactly when their index is below the
            // defender count, so both sides field matching numbers.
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
        // The countdown text is gone 3.1 seconds after the quarter ends.
        play.Run("wait 3.1");
        Assert.Null(GameObject.Find("CountdownText"));
        play.Run("wait 5");
        // Five seconds later the camera has moved to within 5 of the menu view at (126, 14, 161).
        Assert.True(Vector3.Distance(new Vector3(126, 14, 161), Camera.main.transform.position) < 5);
    }

    /// <summary>
    /// randomizePlays is private; the roll tests call it directly to skip playing out a quarter.
    /// </summary>
    static readonly MethodInfo roll = typeof(GameManager).GetMethod("randomizePlays", BindingFlags.Instance | BindingFlags.NonPublic);

    [Fact]
    public void AnAwayGoalInTheRollCountsAGoalAndNoBehind()
    {
        Play play = new Play("main");
        int single = 0;
        // Sixty seeds give a spread of rolls, and each starts from no away score, no minutes and
        // no streak.
        for (int seed = 0; seed < 60; seed++)
        {
            play.gameManager.oppositionGoals = 0;
            play.gameManager.oppositionBehinds = 0;
            play.gameManager.minutesPlayedInQuarter = 0;
            typeof(GameManager).GetField("goalsInARow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(play.gameManager, 0);
            // InitState makes each seed's roll the same on every run.
            UnityEngine.Random.InitState(seed);
            roll.Invoke(play.gameManager, null);
            if (play.gameManager.oppositionGoals == 1)
            {
                // After a first away goal the streak is too short for a plain behind.
                single++;
                Assert.Equal(0, play.gameManager.oppositionBehinds);
            }
        }
        // At least one seed must roll exactly one away goal, or the loop has checked nothing.
        Assert.True(single > 0);
    }

    [Fact]
    public void TheRollStopsAtTheEndOfTheQuarter()
    {
        Play play = new Play("main");
        play.Run("tap ScoreboardTextPanel1");
        for (int seed = 0; seed < 10; seed++)
        {
            // Whatever the seed, a roll at 20 minutes adds exactly one minute and ends the quarter
            // at the menu.
            play.gameManager.minutesPlayedInQuarter = 20;
            UnityEngine.Random.InitState(seed);
            roll.Invoke(play.gameManager, null);

            Assert.Equal(21, play.gameManager.minutesPlayedInQuarter);
            Assert.Equal(GameState.GameMenu, play.gameManager.gameState);
        }
    }

    [Fact]
    public void AGoalFromTheQuartersLastPlayEndsTheQuarter()
    {
        Play play = new Play("main");
        play.Run("tap ScoreboardTextPanel1", "wait 5", "tap PlayButtonCube", "wait 6");
        Assert.Equal(GameState.MarkTaken, play.gameManager.gameState);
        play.gameManager.minutesPlayedInQuarter = 20;
        // The loose ball goes just over the home goal line at x 50, which
        // WhereTheBallCrossesTheLine counts as a goal.
        play.BallOverTheLineAt(50);
        // Nine seconds cover the goal and the quarter closing after it.
        play.Run("wait 9");

        Assert.Equal(1, play.gameManager.teammateGoals);
        Assert.Equal(GameState.GameMenu, play.gameManager.gameState);
        Assert.Contains("banner Quarter Time", play.output);
        Assert.True(GameObject.Find("CountdownText") != null);
    }
}
