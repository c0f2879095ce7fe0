/*
 * Checks play on the field. Most tests start from Play.AtFirstMark, which reaches the half
 * forward's mark after GO, then kick with a tap at a field x and z or, at the set shot, with a
 * swipe. StandWhereTheBallComesDown builds on that by kicking to a fixed spot and standing one
 * player under the point where the ball reaches jumping height, and AtSetShot uses it to reach a
 * mark close enough for a set shot. Checks read BallState and GameManager fields, or step with
 * RunUntil until a state changes. Private members such as Animator parameters, aiLeadStrategy and
 * RunDefensiveAI are reached through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using GameState = GameManager.GameState;
using GoalUmpireSignal = Assets.Scripts.General.EnumClass.GoalUmpireSignal;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;

/// <summary>Play on the field: passing, leads, contests, the set shot and scoring.</summary>
public class PlayTests
{
    [Fact]
    public void ATapKicksTheBallThereAndTheCameraFollowsIt()
    {
        Play play = Play.AtFirstMark();
        // The camera's distance to a spot short of the target is taken before the kick, so the
        // later check shows the camera closing in by more than 5.
        float cameraToSpot = Vector3.Distance(Camera.main.transform.position, new Vector3(20, 10, 35));
        play.Run("tap 20 50", "wait 0.5");

        Assert.Equal(GameState.BallInPlay, play.gameManager.gameState);
        Assert.True(play.ballState.inAir);
        // A ball in the air has no holder, shown by the empty name.
        Assert.Equal("", play.ballState.playerWithBallName);
        // The landing point falls within 0.5 of the tapped spot: 20 along x and 50 along z.
        Assert.True(Vector3.Distance(new Vector3(20, 0, 50), play.ballState.ballTargetLowHitGround) < 0.5f);
        play.Run("wait 1.5");
        Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(20, 10, 35)) < cameraToSpot - 5);
    }

    [Fact]
    public void AKickTooShortToReachReachHeightComesDownAtItsPeak()
    {
        Play play = Play.AtFirstMark();
        Vector3 ball = play.gameManager.ball.transform.position;
        // This kick is short enough that the ball never climbs to jumping height.
        play.Run("tap 54 51", "wait 0.5");

        // For such a kick the jumping-height point is the midpoint between the ball's ground spot
        // and the landing point; a ball over (50, 40) landing at (54, 0, 51), for example, gives
        // (52, 0.005, 45.5).
        Vector3 peak = (new Vector3(ball.x, 0.01f, ball.z) + play.ballState.ballTargetLowHitGround) / 2;
        Assert.True(Vector3.Distance(peak, play.ballState.ballTargetJumpingHeight) < 0.3f);
        // The reach time, and later the camera's x, must stay real numbers through the short
        // flight, not NaN.
        Assert.False(float.IsNaN(play.ballState.inAirEndTimeJumpingHeight));
        play.Run("wait 2");
        Assert.False(float.IsNaN(Camera.main.transform.position.x));
    }

    [Fact]
    public void AKickGoesNoFurtherThan55()
    {
        Play play = Play.AtFirstMark();
        // Moving the holder carries the ball to z 120, 80 from the tap at z 40; the kick is cut to
        // 55, so its target stops near z 65, beyond 60.
        GameObject.Find("HalfForward").transform.position = new Vector3(50, 0.01f, 120);
        Vector3 ball = play.gameManager.ball.transform.position;
        play.Run("tap 50 40");

        Assert.Equal(55, Vector3.Distance(ball, play.gameManager.kickToTarget), 1);
        Assert.True(play.gameManager.kickToTarget.z > 60);
    }

    // Kicks to (48, 0, 29) with everyone else sent away, and stands the player where the ball
    // comes down to reach height.
    static AflPlayer StandWhereTheBallComesDown(Play play, string name)
    {
        // Everyone except this player and the holder is moved up the field, so nobody else
        // contests the ball.
        play.SendAwayAllBut(name);
        play.Run("tap 48 29", "wait 0.5");
        // ballTargetJumpingHeight is the point where the ball comes down to jumping height; the
        // player stands on the ground beneath it.
        Vector3 spot = play.ballState.ballTargetJumpingHeight;
        AflPlayer player = Play.Find<AflPlayer>(name);
        player.transform.position = new Vector3(spot.x, 0.01f, spot.z);
        return player;
    }

    [Fact]
    public void AForwardStandingWhereTheBallComesDownMarksIt()
    {
        Play play = Play.AtFirstMark();
        AflPlayer forward = StandWhereTheBallComesDown(play, "teammate2");

        // Three seconds of frames are given for the contest to end play.
        Assert.True(play.RunUntil(() => play.gameManager.gameState != GameState.BallInPlay, 3));
        Assert.Equal(GameState.MarkTaken, play.gameManager.gameState);
        Assert.Equal("teammate2", play.ballState.playerWithBallName);
        // The mark puts the ball in the forward's right hand.
        Assert.Equal(forward.rightHand.transform, play.gameManager.ball.transform.parent);
    }

    [Fact]
    public void ADefenderStandingWhereTheBallComesDownSpoilsItAndANewPlayFollows()
    {
        Play play = Play.AtFirstMark();
        AflPlayer defender = StandWhereTheBallComesDown(play, "opposition0");

        // The defender either takes the ball or knocks it on, which shows as a projectile on his
        // ballPass.
        Assert.True(play.RunUntil(() => play.ballState.playerWithBallName == "opposition0" || defender.ballPass.Projectile != null, 3));
        // After the spoil the ball has been on the ground.
        Assert.True(play.ballState.hasHitGround);
        Assert.True(play.RunUntil(() => play.gameManager.gameState != GameState.BallInPlay, 3.5f));
        Assert.Equal(GameState.DecisionForward, play.gameManager.gameState);
        // After the kick's BallInPlay line no MarkTaken follows, so the spoil went straight to a
        // new decision phase.
        Assert.DoesNotContain("MarkTaken", play.output.Substring(play.output.IndexOf("-> BallInPlay")));
    }

    [Fact]
    public void ARunnerGoesRoundAnOpponentInHisWayWhoArrivedEarlyAndWaits()
    {
        Play play = Play.AtFirstMark();
        play.SendAwayAllBut("teammate2", "opposition2");
        play.Run("tap 48 29", "wait 0.5");
        Vector3 spot = play.ballState.ballTargetJumpingHeight;
        AflPlayer runner = Play.Find<AflPlayer>("teammate2");
        AflPlayer opponent = Play.Find<AflPlayer>("opposition2");
        // The runner starts 12 behind the spot and the opponent 9, on the same x, so the opponent
        // stands in the runner's line.
        runner.transform.position = new Vector3(spot.x, 0.01f, spot.z - 12);
        opponent.transform.position = new Vector3(spot.x, 0.01f, spot.z - 9);

        // Within a second the runner switches to running around, and the opponent, arriving first,
        // idles to wait for the contest.
        Assert.True(play.RunUntil(() => runner.animationDecision == AnimationDecision.RunAroundOpponent, 1));
        Assert.True(play.RunUntil(() => opponent.animationDecision == AnimationDecision.IdleForContest, 2));
        // By then the runner has stepped out to the +x side by more than 0.7.
        Assert.True(runner.transform.position.x > spot.x + 0.7f);
        // Having gone round, he still goes for the jump.
        Assert.True(play.RunUntil(() => runner.decisionType == Assets.Scripts.General.EnumClass.DecisionType.Jump, 1.5f));
    }

    [Fact]
    public void AForwardLeadsAlongHisPathAndTheAwaySideLeadsTowardTheHolder()
    {
        Play play = new Play("main");
        // Four seconds keep the game in the decision phase, so a path can still be dragged.
        play.Run("menu new", "wait 4");
        Vector3 start = GameObject.Find("teammate0").transform.position;
        Vector3 end = new Vector3(start.x - 10, 0.01f, start.z + 2);
        // The two-point path ends 10 to the left and 2 ahead; four seconds after the play starts,
        // the defender's and holder's positions are taken as starting points.
        play.Run("drag teammate0 " + Play.Point(start.x - 5, start.z + 1) + " " + Play.Point(end.x, end.z), "tap PlayButtonCube", "wait 4");
        AflPlayer defender = Play.Find<AflPlayer>("opposition1");
        Vector3 defenderStart = defender.transform.position;
        Vector3 holder = GameObject.Find("HalfForward").transform.position;
        play.Run("wait 5");

        AflPlayer forward = Play.Find<AflPlayer>("teammate0");
        // The forward uses up his path as he runs it, leaving it empty and him within 2 of its
        // end.
        Assert.Empty(forward.playerPath);
        Assert.True(Vector3.Distance(new Vector3(end.x, 0.01f, end.z), forward.transform.position) < 2);
        // Long, Medium and Short leads cover 15, 10 and 5, but stop 5 short of the holder; for
        // example, a Long lead with the holder 12 away gives min(15, 7) = 7.
        float lead = play.gameManager.defenderChoice == GameManager.LeadChoice.Long ? 15 : (play.gameManager.defenderChoice == GameManager.LeadChoice.Medium ? 10 : 5);
        float expected = Mathf.Min(lead, Vector3.Distance(holder, defenderStart) - 5);
        Assert.InRange(Vector3.Distance(defenderStart, defender.transform.position), expected - 1.5f, expected + 1.5f);
        Assert.True(Vector3.Distance(holder, defender.transform.position) < Vector3.Distance(holder, defenderStart));
    }

    [Fact]
    public void AfterADroppedBallTheNextPlayCountsDownAgain()
    {
        Play play = Play.AtFirstMark();
        // A kick to (95, 55) is not marked, and play returns to a decision phase within eight
        // seconds.
        play.Run("tap 95 55");
        Assert.True(play.RunUntil(() => play.gameManager.gameState == GameState.DecisionForward, 8));
        // Splitting on "banner 3" gives one more piece than there have been countdowns, so the
        // next play must add exactly one.
        int counted = play.output.Split("banner 3").Length;
        play.Run("wait 4", "tap PlayButtonCube", "wait 5");

        Assert.Equal(counted + 1, play.output.Split("banner 3").Length);
        Assert.Equal(GameState.MarkTaken, play.gameManager.gameState);
    }

    // A mark within 50 of goal, and on to the set shot with no input.
    static Play AtSetShot()
    {
        Play play = Play.AtFirstMark();
        StandWhereTheBallComesDown(play, "teammate2");
        // With no input, the mark moves on to GoalShotReady within eight seconds.
        Assert.True(play.RunUntil(() => play.gameManager.gameState == GameState.GoalShotReady, 8));
        return play;
    }

    [Fact]
    public void AMarkInRangeGoesOnToTheSetShotAndAStraightSwipeScoresAGoal()
    {
        Play play = AtSetShot();
        // Carriage returns are stripped so that the two log lines match whatever newline Console
        // wrote.
        Assert.Contains("state MarkTaken -> GoalShot\nstate GoalShot -> GoalShotReady", play.output.Replace("\r", ""));
        // A swipe with no sideways drift sends the set shot straight at goal.
        play.Run("swipe 0 200", "wait 3");

        Assert.Equal(1, play.gameManager.teammateGoals);
        Assert.Equal(GoalUmpireSignal.Goal, play.gameManager.previousScoreIsAGoal);
        Assert.Contains("state GoalShotReady -> GoalKicked\nbanner Goal", play.output.Replace("\r", ""));
    }

    [Fact]
    public void AfterAGoalEveryPlayerCelebratesOrSulksNotOnlyTheKicker()
    {
        Play play = AtSetShot();
        play.Run("swipe 0 200", "wait 3");
        Assert.Equal(GameState.GoalKicked, play.gameManager.gameState);

        // AflPlayer's idle timer may set another sub-animation for a single frame, so a player
        // reacts if either of two frames in a row shows it.
        FieldInfo parameters = typeof(Animator).GetField("parameters", BindingFlags.Instance | BindingFlags.NonPublic);
        GameObject[] players = GameObject.FindGameObjectsWithTag("teammate").Concat(GameObject.FindGameObjectsWithTag("opposition")).ToArray();
        // Each player's state is written as AnimToPlay.SubAnimToPlay, for example "6.1".
        string[] Shown() => players.Select(p => (Dictionary<string, object>)parameters.GetValue(p.GetComponent<Animator>())).Select(a => a["AnimToPlay"] + "." + a["SubAnimToPlay"]).ToArray();
        string[] first = Shown();
        play.Run("wait 0.04");
        string[] second = Shown();
        for (int i = 0; i < players.Length; i++)
        {
            // Home players must show 6.0 to 6.2 and away players 6.3 to 6.5.
            string[] reactions = players[i].tag == "teammate" ? new[] { "6.0", "6.1", "6.2" } : new[] { "6.3", "6.4", "6.5" };
            Assert.True(reactions.Contains(first[i]) || reactions.Contains(second[i]), players[i].name + " shows " + first[i]);
        }
    }

    [Fact]
    public void TheSwipeAimsThreeTimesItsAngleWithItsDriftAndNoMoreThan30Degrees()
    {
        // Drifts of 20 and -20 give mirrored aims of 19.1 degrees, and a drift of 80, which would
        // aim wider, is held at 30.
        foreach ((string swipe, float expected) in new[] { ("swipe 20 200", 19.1f), ("swipe -20 200", -19.1f), ("swipe 80 200", 30f) })
        {
            Play play = Play.AtFirstMark();
            // Setting the state directly skips the run-up to the set shot.
            play.gameManager.gameState = GameState.GoalShotReady;
            AflPlayer kicker = Play.Find<AflPlayer>("HalfForward");
            Vector3 toGoal = kicker.teamGoal.transform.position - kicker.transform.position;
            play.Run(swipe);

            Vector3 aim = kicker.myNextTarget - kicker.transform.position;
            // The sign comes from which side of the line to goal the aim falls: aim.x is compared
            // with that line's x at aim.z, and the angle is positive when aim.x is smaller.
            float signed = Vector3.Angle(toGoal, aim) * (aim.x < toGoal.x * aim.z / toGoal.z ? 1 : -1);
            // Precision 0 compares the angles rounded to whole degrees.
            Assert.Equal(expected, signed, 0);
            Assert.Contains("Goal swipe", play.output);
        }
    }

    [Fact]
    public void TheHoldersDiscSpinsTheUmpireWatchesTheBallTheTrailShowsOnlyWhileItIsLooseAndTheGoalUmpireSignalsAGoal()
    {
        Play play = Play.AtFirstMark();
        play.Run("wait 1");
        Transform fieldUmpire = GameObject.Find("Umpire").transform;
        // The field umpire faces within 5 degrees of the ball.
        Assert.True(Vector3.Angle(fieldUmpire.forward, play.gameManager.ball.transform.position - fieldUmpire.position) < 5);
        // While the holder has the ball, the trail object sits at (50, 1, 40).
        Assert.True(Vector3.Distance(new Vector3(50, 1, 40), GameObject.Find("BallTrail").transform.position) < 0.1f);
        Transform disc = GameObject.Find("HalfForward").transform.GetChild(0);
        // The disc under the holder turns within a tenth of a second.
        float turned = disc.eulerAngles.y;
        play.Run("wait 0.1");
        Assert.NotEqual(turned, disc.eulerAngles.y);
        Assert.False(play.gameManager.GetComponent<TrailRenderer>().enabled);

        play.BallOverTheLineAt(50);
        play.Run("wait 0.1");

        // The trail renderer, off while the ball was held, comes on once the ball is loose.
        Assert.True(play.gameManager.GetComponent<TrailRenderer>().enabled);
        AI_GoalUmpire umpire = Play.Find<AI_GoalUmpire>("GoalUmpire");
        // localEulerAngles run from 0 to 360, so subtracting 360 turns 200 into -160; both arms at
        // 160 either side is the goal signal.
        Assert.Equal(-160, umpire.rightArm.localEulerAngles.z - 360, 1);
        Assert.Equal(160, umpire.leftArm.localEulerAngles.z, 1);
    }

    [Theory]
    [InlineData(50f, GoalUmpireSignal.Goal)]
    [InlineData(47f, GoalUmpireSignal.Behind)]
    [InlineData(53f, GoalUmpireSignal.Behind)]
    [InlineData(59f, GoalUmpireSignal.OutOfBounds)]
    public void WhereTheBallCrossesTheLineMakesAGoalABehindOrOutOfBounds(float x, GoalUmpireSignal signal)
    {
        // The crossing point x picks the call: 50 is a goal, 47 and 53 behinds, 59 out of bounds.
        Play play = Play.AtFirstMark();
        play.BallOverTheLineAt(x);
        play.Run("wait 0.1");

        Assert.Equal(signal, play.gameManager.previousScoreIsAGoal);
        Assert.Equal(GameState.GoalKicked, play.gameManager.gameState);
        // Only a goal adds a goal and only a behind adds a behind; out of bounds adds neither.
        Assert.Equal((signal == GoalUmpireSignal.Goal ? 1 : 0, signal == GoalUmpireSignal.Behind ? 1 : 0), (play.gameManager.teammateGoals, play.gameManager.teammateBehinds));
    }

    [Fact]
    public void TheAwayStrategiesCycleTheirLeadsOverTurnsAndPickOnlyDeclaredLeads()
    {
        Play play = new Play("main");
        // aiLeadStrategy and RunDefensiveAI are private and are reached through reflection.
        FieldInfo strategy = typeof(GameManager).GetField("aiLeadStrategy", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo turn = typeof(GameManager).GetMethod("RunDefensiveAI", BindingFlags.Instance | BindingFlags.NonPublic);
        // Sets the strategy, then runs count defensive turns, collecting defenderChoice after
        // each.
        GameManager.LeadChoice[] Turns(GameManager.AILeadStrategy chosen, int count)
        {
            strategy.SetValue(play.gameManager, chosen);
            GameManager.LeadChoice[] choices = new GameManager.LeadChoice[count];
            for (int i = 0; i < count; i++)
            {
                turn.Invoke(play.gameManager, null);
                choices[i] = play.gameManager.defenderChoice;
            }
            return choices;
        }

        // ForwardOnly gives Long, Medium, Short and wraps back to Long; ReverseOnly's three turns
        // follow straight on from those on the same GameManager.
        Assert.Equal(new[] { GameManager.LeadChoice.Long, GameManager.LeadChoice.Medium, GameManager.LeadChoice.Short, GameManager.LeadChoice.Long }, Turns(GameManager.AILeadStrategy.ForwardOnly, 4));
        Assert.Equal(new[] { GameManager.LeadChoice.Medium, GameManager.LeadChoice.Long, GameManager.LeadChoice.Short }, Turns(GameManager.AILeadStrategy.ReverseOnly, 3));
        for (int seed = 0; seed < 40; seed++)
        {
            // Clearing the history and seeding each pass gives OneToTwo a fresh, repeatable pick,
            // which must be one of the lead values 0 to 2.
            play.gameManager.previousDefenderChoices.Clear();
            UnityEngine.Random.InitState(seed);
            Assert.InRange((int)Turns(GameManager.AILeadStrategy.OneToTwo, 1)[0], 0, 2);
        }
    }
}
