/*
 * Drives the main scene through the pregame tap, set goal and behind counts, quarter changes and
 * the menu state. It checks which scoreboard digit and letter objects are active and which sprite
 * each one shows. Totals are checked digit by digit, with hidden objects standing for leading
 * zeros that are left off. Each change to gameManager is followed by a short wait so the board
 * refreshes before the asserts read it.
 */
using UnityEngine;
using Xunit;
using GameState = GameManager.GameState;
using GameTime = GameManager.GameTime;

/// <summary>The stadium board and its on-screen copy.</summary>
public class ScoreboardTests
{
    [Fact]
    public void TheBoardShowsThePregameLayoutThenCountsWithoutLeadingZeros()
    {
        Play play = new Play("main");
        Assert.True(Play.Any("ScoreboardTextPanel1").activeInHierarchy && Play.Any("ScoreboardTextPanel2").activeInHierarchy);
        Assert.False(Play.Any("ScoreboardTextPanel3").activeInHierarchy || Play.Any("ScoreboardTextPanel4").activeInHierarchy);
        Assert.False(Play.Any("Score_Home").activeInHierarchy);
        // Before play starts, the quarter digit already shows 1.
        Assert.Equal("Number_1", Play.Shown("Score_Q2"));

        play.Run("tap ScoreboardTextPanel1");
        play.gameManager.teammateGoals = 12;
        play.gameManager.teammateBehinds = 3;
        play.gameManager.oppositionGoals = 1;
        play.gameManager.oppositionBehinds = 0;
        // Home is 12 goals and 3 behinds, so 12*6+3 = 75; away is 1 goal and 0 behinds, so 1*6 =
        // 6.
        play.Run("wait 0.2");

        Assert.Equal("Letter_PLAY", Play.Shown("ScoreboardTextPanel4"));
        Assert.Equal("Letter_HOME", Play.Shown("Score_Home"));
        Assert.True(Play.Any("Score_Home").activeInHierarchy);
        Assert.Equal(("Number_1", "Number_2"), (Play.Shown("Score_Home_G1"), Play.Shown("Score_Home_G2")));
        // Three behinds needs only one digit, so the tens slot is hidden rather than showing 0.
        Assert.False(Play.Any("Score_Home_B1").activeInHierarchy);
        Assert.Equal("Number_3", Play.Shown("Score_Home_B2"));
        Assert.False(Play.Any("Score_Home_S1").activeInHierarchy);
        Assert.Equal(("Number_7", "Number_5"), (Play.Shown("Score_Home_S2"), Play.Shown("Score_Home_S3")));
        Assert.False(Play.Any("Score_Away_G1").activeInHierarchy || Play.Any("Score_Away_S2").activeInHierarchy);
        // The away total of 6 fills only the last slot, and its tens and hundreds objects stay
        // hidden.
        Assert.Equal(("Number_1", "Number_6"), (Play.Shown("Score_Away_G2"), Play.Shown("Score_Away_S3")));
        Assert.Equal(("Number_5", "Number_5"), (Play.Shown("ScreenScore_Home_S3"), Play.Shown("ScreenScore_Home_S3")));
        Assert.True(Play.Any("ScreenScore_Home").activeInHierarchy);
        // The hand turns back 6 degrees per minute: 5 minutes gives 330 degrees, and 0 minutes
        // wraps 360 to 0. The check allows one decimal place.
        float hand = (360f - play.gameManager.minutesElapsedInQuarter * 6f) % 360f;
        Assert.Equal(hand, Play.Any("ScoreboardClockTime").transform.localEulerAngles.z, 1);

        play.gameManager.gameTime = GameTime.ThirdQuarter;
        play.Run("wait 0.2");
        // The quarter digit follows gameTime, so the third quarter shows 3.
        Assert.Equal("Number_3", Play.Shown("Score_Q2"));
        play.gameManager.gameTime = GameTime.FourthQuarter;
        play.gameManager.gameState = GameState.GameMenu;
        play.Run("wait 0.2");
        Assert.Equal("Letter_Menu", Play.Shown("ScoreboardTextPanel4"));
        // In the menu state the stadium board reads Menu, while the on-screen copy and its
        // background are hidden.
        Assert.False(Play.Any("ScreenScore_Home").activeInHierarchy || Play.Any("ScreenScoreboardBackground").activeInHierarchy);

        // After the fourth quarter the same counts go back to the pre-game layout.
        play.gameManager.gameTime = GameTime.Pregame;
        play.Run("wait 0.2");
        Assert.True(Play.Any("ScoreboardTextPanel1").activeInHierarchy);
    }

    [Fact]
    public void AScoreOfAHundredShowsItsHundredsAndTensDigits()
    {
        Play play = new Play("main");
        play.Run("tap ScoreboardTextPanel1");
        play.gameManager.teammateGoals = 17;
        play.gameManager.teammateBehinds = 0;
        play.gameManager.oppositionGoals = 17;
        play.gameManager.oppositionBehinds = 1;
        play.Run("wait 0.2");

        Assert.True(Play.Any("Score_Home_S1").activeInHierarchy && Play.Any("Score_Home_S2").activeInHierarchy);
        // 17 goals and no behinds make 102, so the zero in the tens slot stays visible once there
        // is a hundreds digit.
        Assert.Equal(("Number_1", "Number_0", "Number_2"), (Play.Shown("Score_Home_S1"), Play.Shown("Score_Home_S2"), Play.Shown("Score_Home_S3")));
        Assert.True(Play.Any("Score_Away_S2").activeInHierarchy);
        Assert.Equal(("Number_1", "Number_0", "Number_3"), (Play.Shown("Score_Away_S1"), Play.Shown("Score_Away_S2"), Play.Shown("Score_Away_S3")));
    }
}
