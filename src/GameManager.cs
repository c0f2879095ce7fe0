/*
 * Runs a single-screen football match as a per-frame state machine. Update tests gameState in a
 * fixed series of separate if blocks, so a state set by an earlier block is handled by later
 * blocks in the same frame. A quarter starts from a scoreboard tap in GameMenu. Each home play
 * then goes through drag-to-lead path drawing, a Play button press, the defensive AI pick, a 3-2-1
 * countdown and a tap-to-kick pass, and a mark near goal leads toward a swipe-to-kick shot.
 * randomizePlays advances the simulated quarter clock and opposition score between home plays,
 * Score records a result and moves to GoalKicked, and doInstructionUpdateLogic runs a timed
 * tutorial. Most branches move the camera only by setting nextCameraPosition and
 * nextCameraRotation, which the end of Update eases toward.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.General;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Play button object. DecisionBack and DecisionForward read its height to tell when the
    /// lowering or raising animation of the two button cubes has finished.
    /// </summary>
    GameObject playButtonCube;

    /// <summary>
    /// Phases of the match. Update dispatches on these. The enum order does not matter, except that
    /// Instructions, GameMenu and the decision states are each handled by their own block.
    /// </summary>
    public enum GameState
    {
        GameMenu,
        GameStarted,
        DecisionForward,
        Instructions,
        DecisionBack,
        Countdown,
        BallInPlay,
        MarkTaken,
        BallOnGround,
        GoalShot,
        GoalShotReady,
        GoalKicked,
    };

    /// <summary>
    /// Tutorial steps in the order they are shown. doInstructionUpdateLogic advances with
    /// currentInstruction++, so the declared order is the running order, and KickAtGoal must stay
    /// last because it ends the tutorial.
    /// </summary>
    public enum InstructionTime
    {
        PreInstruction,
        FirstKick,
        DragPlayer,
        TapPlayButton,
        TapToPass,
        KickAtGoal
    }


    /// <summary>
    /// Rules RunDefensiveAI uses to pick defenderChoice. Start picks one with RandomInt(5), which
    /// covers the six values 0 to 5, so adding or removing a member needs that bound changed too.
    /// </summary>
    public enum AILeadStrategy
    {
        ForwardOnly,
        ReverseOnly,
        PreviousOpponentChoice,
        PreviousOpponentChoicePlusOne,
        TwoToOne,
        OneToTwo
    }

    /// <summary>
    /// Lead length choices. RunDefensiveAI casts ints 0 to 2 to this type and steps through it with
    /// modulo 3, so the three members must keep the values 0, 1 and 2.
    /// </summary>
    public enum LeadChoice
    {
        Long,
        Medium,
        Short
    }

    /// <summary>
    /// Match periods in play order. The scoreboard tap in Update steps through them one by one, and
    /// FourthQuarter wraps back to Pregame.
    /// </summary>
    public enum GameTime
    {
        Pregame,
        FirstQuarter,
        SecondQuarter,
        ThirdQuarter,
        FourthQuarter,
        PostGame
    }
    
    [System.NonSerialized]
    public bool isCameraAtScorebaord;
    public Camera mainCam;
    public GameState gameState;

    [System.NonSerialized]
    public Vector3 mainCamera_behindGoalPosition = new Vector3(50, 16, 3);
    [System.NonSerialized]
    public Vector3 mainCamera_behindGoalRotation = new Vector3(45, 0, 0);
    [System.NonSerialized]
    public Vector3 mainCamera_scoreboardPosition = new Vector3(126, 14, 161);
    [System.NonSerialized]
    public Vector3 mainCamera_scoreboardRotation = new Vector3(0, 45, 0);
    [System.NonSerialized]
    public Vector3 mainCamera_GoalUmpirePosition = new Vector3(50, 2, 7);
    [System.NonSerialized]
    public Vector3 mainCamera_GoalUmpireRotation = new Vector3(5, 180, 0);

    [System.NonSerialized]
    public Vector3 instructionBoard_StartingPosition = new Vector3(180, 30, 25);
    [System.NonSerialized]
    public Vector3 instructionBoard_StartingRotation = new Vector3(0, 150, 0);

    [System.NonSerialized]
    public GameTime gameTime;

    /// <summary>
    /// World point the ball should be kicked to after a tap. It is limited to 55 units from the
    /// ball, and it is zeroed on every MarkTaken frame before input is read.
    /// </summary>
    [System.NonSerialized]
    public Vector3 kickToTarget = Vector3.zero;

    private BallState ballState;

    private AILeadStrategy aiLeadStrategy;
    /// <summary>
    /// Histories of forward and defender lead choices, one entry of each per RunDefensiveAI call.
    /// Both lists are appended together, so their counts always match.
    /// </summary>
    [System.NonSerialized]
    public List<LeadChoice> previousForwardChoices;
    [System.NonSerialized]
    public List<LeadChoice> previousDefenderChoices;
    [System.NonSerialized]
    public LeadChoice forwardChoice, defenderChoice;

    /// <summary>
    /// Running score and the count of defensive AI turns. CurrentTurnTotal modulo 3 gives the
    /// position in the AI's three-turn cycle.
    /// </summary>
    [System.NonSerialized]
    public int teammateGoals, teammateBehinds, oppositionGoals, oppositionBehinds, CurrentTurnTotal;

    /// <summary>
    /// Where the current ball carrier stood when the mark was taken. It is used for the
    /// distance-to-goal test and for placing the goal-shot camera.
    /// </summary>
    public Vector3 markPosition = Vector3.zero;
    /// <summary>
    /// Time at which the instruction board first appears. Zero means it has not been armed yet.
    /// </summary>
    private float instructionBoardTime = 0;
    private bool hideInstructions = true;

    /// <summary>
    /// Name of the teammate being dragged, or empty when no drag is active. The drag handlers use
    /// the empty value to tell whether a drag is in progress.
    /// </summary>
    [System.NonSerialized]
    public string playerToDrag = string.Empty;
    [System.NonSerialized]
    public List<Vector3> playerDragVectors = new List<Vector3>();

    /// <summary>
    /// Ball carrier seen at the start of the current mark. Empty means the mark has not been
    /// processed yet, so the goal-range check runs once per mark.
    /// </summary>
    private string previousPlayerWithBall = string.Empty;
    /// <summary>
    /// Camera targets. The last lines of Update lerp mainCam toward them every frame.
    /// </summary>
    private Vector3 nextCameraPosition = Vector3.zero;
    
    /// <summary>
    /// Number of opposition defenders enabled for the next play. randomizePlays sets it to between
    /// 1 and 4, depending on the scoring streak.
    /// </summary>
    public int oppositionDefensivePlayers = 1;
    /// <summary>
    /// Players found by name in Start. Index order matters, because randomizePlays enables the
    /// first oppositionDefensivePlayers entries and treats index 3 specially.
    /// </summary>
    private List<GameObject> oppositionPlayers = new List<GameObject>();
    private List<GameObject> teammatePlayers = new List<GameObject>();
    public bool markPositionCloseEnoughSetShot;

    [System.NonSerialized]
    public bool multiplayerGame;
    
    [System.NonSerialized]
    public Canvas mainMenu;
    /// <summary>
    /// Multi-use timer. It holds the quarter-start camera shot, the countdown tick, the return to
    /// decisions after the ball lands, and the GoalKicked banner time. Zero means unarmed in
    /// several checks.
    /// </summary>
    private float nextCountdown;
    private GameObject countdownText, goalText;

    private string instructionText_FirstPlay = "Play starts after your half forward\n has taken a mark.\n\nDrag your other forwards to create a \npath for them to lead to\n\nTap play to start, tap the\n screen to pass it there";
    private string instructionText_GoalShot = "To kick at goal, flick the ball \n towards the goal";

	// On load this object is called, need a ref to the game ball and a count down timer on the screen
	private void Start()
    {
        // Uses an inspector-assigned ball when present, otherwise finds it by name. Everything
        // after this needs the ball's BallState.
        if(ball == null)
        {
            ball = GameObject.Find("ball");
        }
        // Seeds Unity's generator from the current millisecond, so RandomInt results vary between
        // launches.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);

        playButtonCube = GameObject.Find("PlayButtonCube");

        instructionCube = GameObject.Find("InstructionCube");
        // Parks the instruction board at its off-screen start. DecisionForward and the tutorial
        // lerp it from here.
        instructionCube.transform.position = instructionBoard_StartingPosition;
        instructionCube.transform.eulerAngles = instructionBoard_StartingRotation;


        ballState = ball.GetComponent<BallState>();
        
        gameTime = GameTime.Pregame;
        gameState = GameState.GameMenu;

        // The camera and its targets are set to the same scoreboard pose, so the first frames do
        // not ease in from the scene's camera placement.
        mainCam.transform.position = mainCamera_scoreboardPosition;
        mainCam.transform.rotation = Quaternion.Euler(mainCamera_scoreboardRotation);

        nextCameraPosition = mainCamera_scoreboardPosition;
        nextCameraRotation = Quaternion.Euler(mainCamera_scoreboardRotation);
        
        isCameraAtScorebaord = true;
        
        countdownText = GameObject.Find("CountdownText");
        countdownText.SetActive(false);

        goalText = GameObject.Find("GoalText");
        
        // RandomInt(5) gives 0 to 5, so any of the six AI strategies can be fixed for the session.
        aiLeadStrategy = (AILeadStrategy)RandomInt(5);
        previousForwardChoices = new List<LeadChoice>();
        previousDefenderChoices = new List<LeadChoice>();

        goalCollider = GameObject.Find("teamGoal").GetComponent<Collider>();

        countdownTextMesh = countdownText.GetComponent<TextMesh>();

        // Builds the lists from objects named opposition0 to opposition3 and teammate0 to
        // teammate2. A missing name adds null, and randomizePlays would then fail on GetComponent.
        for (int i = 0; i < 4; i++)
        {
            oppositionPlayers.Add(GameObject.Find("opposition" + i));
        }

        for (int i = 0; i < 3; i++)
        {
            teammatePlayers.Add(GameObject.Find("teammate" + i));
        }

        // Removes every object tagged teammatecrowd. The loop runs backwards over the array
        // returned by the search.
        GameObject[] teammates = GameObject.FindGameObjectsWithTag("teammatecrowd");
        for (int i = teammates.Length - 1; i >= 0; i--)
        {
            Destroy(teammates[i]);
        }

        // Turns off anti-aliasing, and turns off vSync so the frame rate is not tied to the
        // display refresh.
        QualitySettings.antiAliasing = 0;
        QualitySettings.vSyncCount = 0;
        
        // The tutorial hand is hidden until an instruction step shows it.
        instructionHand = GameObject.Find("Rigged Hand");
        instructionHand.SetActive(false);

        instructionButton = GameObject.Find("InstructionButtonCube");

        textMesh = goalText.GetComponent<TextMesh>();
        
        // The two players the tutorial moves around. Their positions are saved on the first
        // tutorial step and restored at the end.
        instructionPlayer1 = GameObject.Find("teammate1");
        instructionPlayer2 = GameObject.Find("opposition1");
    }
    
    /// <summary>
    /// Records a scoring result and switches to GoalKicked. scoreTeam "teamGoal" is a home kick,
    /// and scoreType is matched by substring: "Goal" is checked before "Behind", and anything else
    /// on a home kick counts as out of bounds.
    /// </summary>
    public void Score(string scoreTeam, string scoreType)
    {
        // Cleared so the next GoalShotReady phase accepts a new swipe.
        goalKickStarted = false;
        // When you kick through a goal
        if (scoreTeam == "teamGoal")
        {
            // previousScoreIsAGoal drives the banner text shown in the GoalKicked phase.
            if(scoreType.Contains("Goal"))
                {
                    previousScoreIsAGoal = Assets.Scripts.General.EnumClass.GoalUmpireSignal.Goal;
        
                    // goalsInARow is positive during a home scoring streak and negative during an
                    // opposition streak. A home goal extends a positive run or restarts it at 1;
                    // for example, -2 becomes 1.
                    if(goalsInARow > 0)
                    {
                        goalsInARow++;
                    }
                    else 
                    {
                        goalsInARow = 1;
                    }
                    teammateGoals++;

                // Adds between 0.5 and about 1.5 minutes, since RandomInt(30) / 30f spans 0 to 1.
                minutesElapsedInQuarter += (RandomInt(30) / 30f) + 0.5f;
                
                }
            else if ( scoreType.Contains("Behind"))
                {
                    previousScoreIsAGoal = Assets.Scripts.General.EnumClass.GoalUmpireSignal.Behind;
                    teammateBehinds++;

                minutesElapsedInQuarter += (RandomInt(30) / 30f) + 0.5f;
                
                }
            else
            {
                    // An out-of-bounds kick sets the signal only. It changes neither the score nor
                    // the clock.
                    previousScoreIsAGoal = Assets.Scripts.General.EnumClass.GoalUmpireSignal.OutOfBounds;
            }
        }
        else
        {
            // This branch changes only the opposition tallies. It leaves goalsInARow and
            // previousScoreIsAGoal as they were.
            if(scoreType.Contains("Goal"))
                {
                    oppositionGoals++;
                }
            else if ( scoreType.Contains("Behind"))
                {
                    oppositionBehinds++;
                }
        }

        // The GoalKicked phase starts from the goal umpire view, and its banner is timed from this
        // 3-second mark.
        nextCameraPosition = mainCamera_GoalUmpirePosition;
        nextCameraRotation = Quaternion.Euler(mainCamera_GoalUmpireRotation);

        gameState = GameState.GoalKicked;
        nextCountdown = Time.time + 3f;
    }

    /// <summary>
    /// Whole simulated minutes this quarter. This counter decides quarter end, and
    /// minutesElapsedInQuarter below also adds fractional time for scores.
    /// </summary>
    public int minutesPlayedInQuarter;
    public float minutesElapsedInQuarter;
    /// <summary>
    /// Signed streak counter. Above 1 or below -1, randomizePlays adjusts scoring odds and defender
    /// numbers.
    /// </summary>
    private int goalsInARow;
    private Collider goalCollider;

    /// <summary>
    /// Simulates the minutes between home plays. Each pass may give the opposition a score and may
    /// give the home side a play with a chosen set of defenders, and the quarter ends after more
    /// than 20 passes. It returns either with a play set up or with the state switched to GameMenu.
    /// </summary>
    private void randomizePlays()
    {
        // Clears jumping on every player before a new play is set up.
        resetPlayers();
        bool playWasGiven = false;

        // Keeps advancing the quarter clock, one minute per pass plus extra for each score, until
        // the home team is given a play or the quarter ends.
        while (!playWasGiven)
        {
            // chanceBonus is -1 during an opposition streak of 2 or more and +1 during a home
            // streak of 2 or more. It widens or narrows both random ranges below.
            int chanceBonus = 0;

            // First make sure they are not getting too many goals too often
            if (goalsInARow < -1)
            {
                chanceBonus = -1;
            }
            else if (goalsInARow > 1)
            {
                chanceBonus = 1;
            }

            // With chanceBonus 0 the draw spans 0 to 4, so the opposition scores one pass in five.
            // With +1 it is one in six, and with -1 it is one in four.
            if (RandomInt(chanceBonus + 4) == 1)
            {
                // scoreType spans 0 to 3 - chanceBonus, and only 1 and 4 score. With chanceBonus 0
                // the range is 0 to 3, giving a goal on a 1 in 4 draw and never a behind. Only
                // chanceBonus -1 makes 4 reachable.
                int scoreType = RandomInt(3 - chanceBonus);

                if (scoreType == 1) // Score a goal
                {
                    oppositionGoals++;

                    if (goalsInARow < 0)
                    {
                        goalsInARow--;
                    }
                    else
                    {
                        goalsInARow = -1;
                    }
                    minutesElapsedInQuarter += (RandomInt(30) / 30f) + 0.5f;
                }

                // Reachable only when scoreType's range extends to 4.
                if (scoreType == 4) // Score a Behind
                {
                    oppositionBehinds++;
                    minutesElapsedInQuarter += (RandomInt(30) / 30f) + 0.5f;
                }
            }

            // defenderBonus changes both the chance of a home play and the defender count. It is
            // +1 during an opposition streak and -1 during a home streak.
            int defenderBonus = 0;
            if (goalsInARow < -1)
            {
                defenderBonus = 1;
            }
            else if (goalsInARow > 1)
            {
                defenderBonus = -1;
            }

            // Normally a 1 in 4 draw, or 1 in 5 or 1 in 3 with the bonus. A play is also forced at
            // minute 9 if none was given yet this quarter, and at minute 18 if only one was.
            if (RandomInt(3 + defenderBonus) == 1 ||
            (minutesPlayedInQuarter == 9 && teammateShotsThisQuarter == 0) ||
            (minutesPlayedInQuarter == 18 && teammateShotsThisQuarter == 1)) // Give your team a play
            {
                // Two or three defenders, minus defenderBonus. A home streak gives 3 or 4 and an
                // opposition streak gives 1 or 2.
                oppositionDefensivePlayers = RandomInt(1) + 2;

                oppositionDefensivePlayers = oppositionDefensivePlayers - defenderBonus;

                int i = 0;

                // Enables an opposition player if it is named HalfBack or if its list position is
                // below the defender count. With 2 defenders, opposition0 and opposition1 qualify.
                foreach (GameObject player in oppositionPlayers)
                {
                    player.GetComponent<AflPlayer>().canSpawnThisTime = player.name == "HalfBack" || i < oppositionDefensivePlayers;
                    i++;
                }

                i = 0;
                foreach (GameObject player in teammatePlayers)
                {
                    // Teammates are compared against the same defender count, so the home side
                    // gets as many leads as there are defenders, up to the three teammates in the
                    // list.
                    player.GetComponent<AflPlayer>().canSpawnThisTime = player.name == "HalfForward" || i < oppositionDefensivePlayers;
                    i++;
                }

                // The last opposition player, if not already enabled, gets a 1 in 2 chance through
                // RandomInt(1).
                if (!oppositionPlayers[3].GetComponent<AflPlayer>().canSpawnThisTime)
                {
                    oppositionPlayers[3].GetComponent<AflPlayer>().canSpawnThisTime = RandomInt(1) == 1;
                }

                // Counted so the minute-9 and minute-18 forced plays can tell how many plays the
                // home side has had.
                teammateShotsThisQuarter++;
                playWasGiven = true;
            }

            // Time moves on in every pass, including one that gave a play, so the quarter-end
            // check below still runs after a play is set up.
            minutesElapsedInQuarter += 1f;
            minutesPlayedInQuarter++;
            int maxMinutes = 20;
            // minutesPlayedInQuarter is zeroed at each quarter start, so the quarter ends on the
            // 21st pass counted across all calls in that quarter.
            if (minutesPlayedInQuarter > maxMinutes)
            {
                // The GameMenu block hides this banner and returns the camera to the scoreboard 3
                // seconds later.
                delayBeforeNextDecision = Time.time + 3f;
                gameState = GameState.GameMenu;

                countdownText.SetActive(true);

                if (gameTime == GameTime.FirstQuarter)
                {
                    countdownTextMesh.transform.localPosition = new Vector3(-10f, countdownTextMesh.transform.localPosition.y, countdownTextMesh.transform.localPosition.z);
                    countdownTextMesh.text = "Quarter Time";
                }
                else if (gameTime == GameTime.SecondQuarter)
                {
                    countdownTextMesh.transform.localPosition = new Vector3(-7f, countdownTextMesh.transform.localPosition.y, countdownTextMesh.transform.localPosition.z);
                    countdownTextMesh.text = "Half Time";
                }
                else if (gameTime == GameTime.ThirdQuarter)
                {
                    countdownTextMesh.transform.localPosition = new Vector3(-12f, countdownTextMesh.transform.localPosition.y, countdownTextMesh.transform.localPosition.z);
                    countdownTextMesh.text = "3 Quarter Time";
                }
                else
                {
                    countdownTextMesh.transform.localPosition = new Vector3(-7f, countdownTextMesh.transform.localPosition.y, countdownTextMesh.transform.localPosition.z);
                    countdownTextMesh.text = "Full Time";
                }
                // Leaves the loop even if no play was given. The state is already GameMenu, so the
                // next scoreboard tap starts the next period.
                break;
            }
        }
    }

    /// <summary>
    /// Zeroes the four score tallies. It is called only when a first quarter starts.
    /// </summary>
    private void resetScore()
    {
        teammateGoals = 0;
        teammateBehinds = 0;
        oppositionGoals = 0;
        oppositionBehinds = 0;
    }

    /// <summary>
    /// Places a small sphere on the ground at the point's x and z. Its playerPath tag lets the
    /// path-clearing searches find it, and its parent lets per-player clearing match it.
    /// </summary>
    private void createPlayerPathSphere(Vector3 point, Transform parent)
    {
        GameObject identifier = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        identifier.transform.localScale = new Vector3(.4f, .4f, .4f);
        identifier.transform.position = new Vector3(point.x, .1f, point.z);
        identifier.tag = "playerPath";
        identifier.transform.parent = parent;
    }
    
    // Update is called once per frame
    void Update ()
    {
        // The Instructions block runs before any block that can enter Instructions, so the click
        // that opens the tutorial is not also read as the tutorial's advance click.
        if(gameState == GameState.Instructions)
        {
            doInstructionUpdateLogic();
        }

        // Selecting players/paths
        if(gameState == GameState.DecisionForward)
        {
            // Press, hold and release are all handled here. Each needs a raycast hit within 100
            // units, and hit.point is the ground position used for the path.
            if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100))
                {
                    Transform objectHit = hit.transform;

                        // A press picks one action by priority: the Play button, the instruction
                        // button, then a teammate or its disc, unless another drag is active or
                        // the object is the ball carrier.
                        if (Input.GetMouseButtonDown(0))
                        {
                            // Clicking Play records a Long lead for the forwards and hands over to
                            // DecisionBack, which lowers the buttons and runs the AI.
                            if(objectHit.name == "PlayButtonCube")
                            {
                                bool lastDefenderChoice = true;

                                forwardChoice = LeadChoice.Long;
                                if(lastDefenderChoice)
                                {
                                    gameState = GameState.DecisionBack;
                                }
                            }
                            else if(objectHit.name == "InstructionButtonCube")
                            {
                                // Starting the tutorial at PreInstruction with instructionChanged
                                // set makes its first step run its one-time setup on the next
                                // frame.
                                instructionTimeStarted = Time.time;
                                currentInstruction = InstructionTime.PreInstruction;
                                instructionChanged = true;
                                gameState = GameState.Instructions;
                            }
                            else if(playerToDrag == string.Empty && objectHit.name != ballState.playerWithBallName)
                            {
                                // A disc belongs to a player, so its parent's name is used.
                                // Clicking the player body uses the player's own name.
                                if(objectHit.tag == "teammate" || objectHit.tag == "playerDisc")
                                {
                                    if(objectHit.tag == "playerDisc")
                                    {
                                        playerToDrag = objectHit.parent.name;
                                    }
                                    else
                                    {
                                        playerToDrag = objectHit.name;
                                    }
                                }
                            }
                        }
                        else if(Input.GetMouseButtonUp(0))
                        {
                            // On release, the dragged player's old markers are removed first, and
                            // the new path replaces its AflPlayer.playerPath list.
                            if(playerToDrag != string.Empty)
                            {
                                GameObject[] currentPlays = GameObject.FindGameObjectsWithTag("playerPath");
                                int playCount = currentPlays.Length;

                                // Remove the old paths
                                Transform playerTransform = GameObject.Find(playerToDrag).transform;
                                // Only markers parented to this player are destroyed, so other
                                // players' paths stay on screen.
                                for(int i = playCount - 1; i >= 0; i--)
                                {
                                    if(currentPlays[i].transform.parent == playerTransform)
                                    {
                                        Destroy(currentPlays[i]);
                                    }
                                }
                                
                                // Add new ones along the dragged path
                                Vector3 previous = playerTransform.position;
                                // A new list is created, so a drag with no points more than 4
                                // units apart leaves the player with an empty path.
                                AflPlayer objectScript = playerTransform.GetComponent<AflPlayer>();
                                objectScript.playerPath = new List<Vector3>();
                                
                                foreach(Vector3 point in playerDragVectors)
                                {
                                    Vector3 newPoint = new Vector3(point.x, 0.01f, point.z);

                                    // Thins the drag samples. A point is kept only when it is more
                                    // than 4 units from the last kept point, starting from the
                                    // player's position; for example, samples 1, 3 and 5 units
                                    // along keep only the one at 5.
                                    if(Vector3.Distance(newPoint, previous) > 4)
                                    {
                                        previous = newPoint;
                                        objectScript.playerPath.Add(newPoint);
                                        GameObject identifier = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                                        identifier.transform.localScale = new Vector3(.4f, .4f, .4f);
                                        identifier.transform.position = new Vector3(newPoint.x, .1f, newPoint.z);
                                        identifier.tag = "playerPath";
                                        identifier.transform.parent = playerTransform;
                                    }
                                }

                            
                                
                                // The flat cylinder marks where the finger was released. It takes
                                // the home team material and is parented to the player, so it is
                                // cleared with that player's path.
                                GameObject endMarker = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                                endMarker.transform.localScale = new Vector3(1f, 0.2f, 1f);
                                endMarker.transform.position = new Vector3(hit.point.x, .1f, hit.point.z);
                                endMarker.tag = "playerPath";
                                Renderer endMarkerRenderer = endMarker.GetComponent<Renderer>();
                                endMarkerRenderer.material = Resources.Load("hometeammaterial", typeof(Material)) as Material;
                                endMarker.transform.parent = playerTransform;
                            }

                            // Any release ends the drag and discards the collected samples,
                            // whether or not a player was being dragged.
                            playerToDrag = string.Empty;
                            playerDragVectors = new List<Vector3>();
                        }
                        else if(Input.GetMouseButton(0))
                        {
                            // Update picture of path
                            if(playerToDrag != string.Empty)
                            {
                                // Collects a ground point every held frame. The release handler
                                // thins these samples.
                                playerDragVectors.Add(hit.point);
                            }
                        }
                    
                }
            }
        }

        // Menu/Start of game
        if(gameState == GameState.GameMenu)
        {
            // Armed 3 seconds ahead when a quarter ends. Once that time passes, the break banner
            // is hidden and the camera heads back to the scoreboard, and zeroing the delay stops
            // this from repeating.
            if (delayBeforeNextDecision > 0 && Time.time > delayBeforeNextDecision)
            {
                countdownText.SetActive(false);
                nextCameraPosition = mainCamera_scoreboardPosition;
                nextCameraRotation = Quaternion.Euler(mainCamera_scoreboardRotation);
                delayBeforeNextDecision = 0;
            }

            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100))
                {
                    Transform objectHit = hit.transform;

                    // Tapping either of these two scoreboard panels starts the next period.
                    if (objectHit.name == "ScoreboardTextPanel1" || objectHit.name == "ScoreboardTextPanel4")
                    {
                        teammateShotsThisQuarter = 0;
                        nextCountdown = Time.time + 4f;
                        gameState = GameState.DecisionForward;
                        // The state is set to DecisionForward first. The FourthQuarter branch
                        // below turns it back to GameMenu after full time.
                        resetPlayers();

                        // The scores are cleared only when a first quarter begins, so they remain
                        // on show after full time until the next match starts.
                        if (gameTime == GameTime.Pregame)
                        {
                            gameTime = GameTime.FirstQuarter;
                            resetScore();
                        }
                        else if (gameTime == GameTime.FirstQuarter)
                        {
                            gameTime = GameTime.SecondQuarter;
                        }
                        else if (gameTime == GameTime.SecondQuarter)
                        {
                            gameTime = GameTime.ThirdQuarter;
                        }
                        else if (gameTime == GameTime.ThirdQuarter)
                        {
                            gameTime = GameTime.FourthQuarter;
                        }
                        else if (gameTime == GameTime.FourthQuarter)
                        {
                            // After full time the state returns to GameMenu, and the next
                            // scoreboard tap starts the first quarter of a new match.
                            gameTime = GameTime.Pregame;
                            gameState = GameState.GameMenu;
                        }
                      
                        minutesPlayedInQuarter = 0;
                        minutesElapsedInQuarter = 0;
                        // This is the value DecisionForward's opening wide shot waits on.
                        nextCountdown = Time.time + 3f;

                        // Rolls the opening minutes and sets up the first home play of the period.
                        randomizePlays();
                    }
                }
            }
        }

        if(gameState == GameState.DecisionForward)
        {
            // Only a quarter start leaves this timer in the future. Later entries into
            // DecisionForward arrive with it already past, so they go straight to the behind-goal
            // view.
            if(nextCountdown > Time.time)
            {
                nextCameraPosition = new Vector3(15, 5, 75);
                nextCameraRotation = Quaternion.Euler(new Vector3(0, 130, 0));
            }
            else
            {
                // Once the opening shot is over, the timer is cleared for the play's countdown.
                nextCountdown = 0;

                // The board delay is armed while instructionBoardTime is zero, as it starts, so the
                // board shows in the first decision phase.
                if(instructionBoardTime == 0)
                {
                    instructionBoardTime = Time.time + 2f;
                    hideInstructions = false;
                }

                nextCameraPosition = mainCamera_behindGoalPosition;
                nextCameraRotation = Quaternion.Euler(mainCamera_behindGoalRotation);
                
                // The first-play hint text is set every frame once the board delay has passed.
                if(instructionBoardTime < Time.time)
                {
                    goalText.SetActive(true);
                    textMesh.text = instructionText_FirstPlay;

                    // While shown, the board eases to the origin of its local space. After a tap
                    // hides it, it is deactivated and eased back toward its world start pose.
                    if(!hideInstructions)
                    {
                        instructionCube.SetActive(true);
                        Quaternion endQuat = Quaternion.Euler(Vector3.zero);
                        // Lerping by 4 times deltaTime closes about 6.7 percent of the remaining
                        // gap each frame at 60 fps.
                        instructionCube.transform.localPosition = Vector3.Lerp(instructionCube.transform.localPosition, Vector3.zero, 4f * Time.deltaTime);
                        instructionCube.transform.rotation = Quaternion.Lerp(instructionCube.transform.rotation, endQuat, Time.deltaTime * 4);
                    }
                    else
                    {
                        instructionCube.SetActive(false);

                        Quaternion endQuat = Quaternion.Euler(instructionBoard_StartingRotation);
                        instructionCube.transform.position = Vector3.Lerp(instructionCube.transform.position, instructionBoard_StartingPosition, 4f * Time.deltaTime);
                        instructionCube.transform.rotation = Quaternion.Lerp(instructionCube.transform.rotation, endQuat, Time.deltaTime * 4);
                    }
                }


                // A tap on the board or one of its child objects dismisses it.
                if(Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, 100))
                    {
                        Transform objectHit = hit.transform;
                        if(objectHit.name == "InstructionCube" || (objectHit.parent != null && objectHit.parent.name == "InstructionCube"))
                        {
                            hideInstructions = true;
                        }
                    }
                }

                
                // The buttons are lowered to y -1 in DecisionBack and rise back toward 0 here.
                // This is skipped when the Play cube sits at 0.28 or higher.
                if(playButtonCube.transform.position.y < 0.28f)
                {
                    instructionButton.transform.position = Vector3.Lerp(instructionButton.transform.position, new Vector3(instructionButton.transform.position.x, 0f, instructionButton.transform.position.z), 10f * Time.deltaTime);
                    playButtonCube.transform.position = Vector3.Lerp(playButtonCube.transform.position, new Vector3(playButtonCube.transform.position.x, 0f, playButtonCube.transform.position.z), 10f * Time.deltaTime);

                }
            }
        }

        if(gameState == GameState.DecisionBack)
        {
            // Both buttons sink toward y -1 at 10 times deltaTime. At 60 fps each frame closes one
            // sixth of the gap, so going from 0 to -0.9 takes about 13 frames.
            if(playButtonCube.transform.position.y <= -0.9f)
            {
                // The AI picks its lead before the countdown starts. Because forwardChoice is
                // already set, the choice histories get this turn's pair together.
                RunDefensiveAI();
                gameState = GameState.Countdown;
                
                // Destroys every path marker object. The lists already stored in each
                // AflPlayer.playerPath are not touched here.
                GameObject[] currentPlays = GameObject.FindGameObjectsWithTag("playerPath");
                int playCount = currentPlays.Length;

                // Remove the old paths
                for(int i = playCount - 1; i >= 0; i--)
                {
                    Destroy(currentPlays[i]);
                }
            }
            else
            {
                instructionButton.transform.position = Vector3.Lerp(instructionButton.transform.position, new Vector3(instructionButton.transform.position.x, -1f, instructionButton.transform.position.z), 10f * Time.deltaTime);
                playButtonCube.transform.position = Vector3.Lerp(playButtonCube.transform.position, new Vector3(playButtonCube.transform.position.x, -1f, playButtonCube.transform.position.z), 10f * Time.deltaTime);
            }
        
        }


        if(gameState == GameState.Countdown)
        {
            countdownText.SetActive(true);
            
            // DecisionForward left nextCountdown at zero, so entering Countdown starts the count
            // at "3" one second ahead.
            if(nextCountdown == 0)
            {
                countdownTextMesh.transform.localPosition = new Vector3(-2f, countdownTextMesh.transform.localPosition.y, countdownTextMesh.transform.localPosition.z);
                countdownTextMesh.text = "3";
                nextCountdown = Time.time + 1f;
            }

            // Each second the text steps from 3 to 2, then 1, then GO. One second after GO the
            // ball is given out, about four seconds after "3" appeared.
            if(Time.time > nextCountdown)
            {
                nextCountdown = Time.time + 1f;
                if(countdownTextMesh.text == "3")
                {
                    countdownTextMesh.text = "2";
                }
                else if(countdownTextMesh.text == "2")
                {
                    countdownTextMesh.text = "1";
                }
                else if(countdownTextMesh.text == "1")
                {
                    countdownTextMesh.text = "GO";
                }
                else
                {
                    // Play always restarts with the object named HalfForward holding the ball as a
                    // mark.
                    ballState.playerWithBallName = "HalfForward";
                    GameObject playerWithBall = GameObject.Find(ballState.playerWithBallName);

                    gameState = GameState.MarkTaken;
                    markPosition = playerWithBall.transform.position;
                    markPositionCloseEnoughSetShot = false;
                    // The ball is parented to the carrier so it moves with the player until a kick
                    // releases it.
                    ball.transform.parent = playerWithBall.transform;
                    ball.transform.localPosition = new Vector3(0, 0.1f, 0.1f);
                    ballState.inAir = false;
                    ballState.hasHitGround = false;
                    countdownText.SetActive(false);
                    // Clearing the timer keeps the return-to-decisions check below inactive until
                    // the ball lands.
                    nextCountdown = 0f;
                }
            }
        }

        // MarkTaken and BallInPlay share this logic: landing timer, ball-follow camera, goal-range
        // check and tap-to-kick.
        if(gameState == GameState.BallInPlay || gameState == GameState.MarkTaken)
        {
            // Armed only after the ball has landed. Three seconds after landing, play returns to
            // DecisionForward for the next set of leads.
            if(nextCountdown > 0)
            {
                if(Time.time > nextCountdown)
                {
                    gameState = GameState.DecisionForward;
                }
            }

            // A zero timer makes this run once per landing. It arms the return and rolls the next
            // stretch of the quarter, which may end it.
            if(ballState.hasHitGround)
            {
                 if(nextCountdown == 0)
                {
                    nextCountdown = Time.time + 3f;
                    randomizePlays();
                }
            }
            else if(ballState.inAir)
            {
                // Follows the ball's target point from 10 units up and 15 units back along z. Only
                // the position changes; the rotation target stays as it was.
                nextCameraPosition = new Vector3(ballState.ballTargetJumpingHeight.x, 10 ,ballState.ballTargetJumpingHeight.z - 15f);
            }

            if(gameState == GameState.MarkTaken)
            {
                // Cleared on every mark frame, so only a tap made after the state becomes
                // BallInPlay keeps a target.
                kickToTarget = Vector3.zero;
                // On the first frame of a mark, the carrier is recorded. A mark within 50 units of
                // the team goal arms a 1-second delay before the goal-shot phase; for example, 49
                // units away qualifies and 50 does not.
                if(previousPlayerWithBall == string.Empty)
                {
                    previousPlayerWithBall = ballState.playerWithBallName;
                    GameObject previousPlayerGO = GameObject.Find(previousPlayerWithBall);
                    AflPlayer script = previousPlayerGO.GetComponent<AflPlayer>();
                    float distanceToGoal = Vector3.Distance(script.teamGoalPosition, markPosition);
                    if(distanceToGoal < 50 && delayBeforeNextDecision == 0)
                    {
                        delayBeforeNextDecision = Time.time + 1f;
                    }
                }

                // When the delay expires, the state changes to GoalShot. The camera target is
                // placed 20 units behind the mark, on the line running away from the goal, at
                // height 12 and looking toward the goal.
                if(delayBeforeNextDecision > 0 && Time.time > delayBeforeNextDecision)
                {
                    gameState = GameState.GoalShot;
                    takingAShot = true;
                    GameObject previousPlayerGO = GameObject.Find(previousPlayerWithBall);
                    AflPlayer script = previousPlayerGO.GetComponent<AflPlayer>();
                    // A mark at (50,0,40) with teamGoalPosition at (50,0,0) gives (50,0,60), so
                    // the camera sits behind the kicker with the goal ahead.
                    Vector3 newCameraPos = markPosition + ((markPosition - script.teamGoalPosition).normalized * 20f);
                    nextCameraPosition = new Vector3(newCameraPos.x, 12f, newCameraPos.z);
                    Vector3 relativePos = script.teamGoalPosition - nextCameraPosition;
                    nextCameraRotation = Quaternion.LookRotation(relativePos);
                    delayBeforeNextDecision = 0;
                }
            }
            else
            {
                // Clearing these on every BallInPlay frame lets the next mark run its first-frame
                // check again.
                previousPlayerWithBall = string.Empty;
                takingAShot = false;
            }


            
            // Any tap that hits something within 100 units kicks toward it. This also applies in
            // BallInPlay, so a later tap replaces the target.
            if(Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100))
                {
                    gameState = GameState.BallInPlay;

                    // Targets beyond 55 units are pulled in along the same direction. A ball at
                    // (50,0,10) and a tap at (50,0,90) are 80 apart, so the target becomes
                    // (50,0,65).
                    float distance = Vector3.Distance(hit.point, ball.transform.position);
                    if(distance > 55)
                    {
                        Vector3 direction = hit.point - ball.transform.position;
                        direction = direction.normalized;
                        kickToTarget = ball.transform.position + (direction * 55);
                    }
                    else
                    {
                        kickToTarget = hit.point;
                    }
                }
            }
        }


        // goalKickStarted stays true from the swipe's release until Score clears it, so one swipe
        // produces only one kick.
        if(gameState == GameState.GoalShotReady && !goalKickStarted)
        {
            GameObject player = GameObject.Find(ballState.playerWithBallName);
            AflPlayer playerScript = player.GetComponent<AflPlayer>();
            // The kicker holds the ball out, and the camera drops to eye level at 1.8 units, at
            // the player's position.
            playerScript.putArmsOut = true;
            nextCameraPosition = new Vector3(player.transform.position.x, 1.8f, player.transform.position.z);
            // A press records where and when the swipe began and resets the widest sideways drift.
            if(Input.GetMouseButtonDown(0))
            {
                furthestSwipeFromCentre = 0f;
                startKickGoalTime = Time.time;
                startKickGoalPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            else if(Input.GetMouseButtonUp(0))
            {
                // The swipe's direction from start to release sets the aim angle, and the widest
                // sideways drift during the hold adds a correction.
                Vector2 endPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
               
                Vector2 dirVector = endPos - startKickGoalPos;
                float angleMultiplier = 3f;

                // Vector2.Angle is unsigned, so the sign comes from whether the swipe ended left
                // of its start. A swipe from (500,100) to (520,300) is about 5.7 degrees from up,
                // which becomes 17.1 after the factor of 3.
                float angle = endPos.x < startKickGoalPos.x ? -1f * angleMultiplier * Vector2.Angle(Vector2.up, dirVector) : (angleMultiplier * Vector2.Angle(Vector2.up, dirVector));
                
                // The drift adds a tenth of its pixel value. In the example above, a widest drift
                // of 20 adds 2, for 19.1 degrees in total.
                float angleEdgeCorrection = furthestSwipeFromCentre / 10f;
                Debug.Log("Goal swipe " + angle + " - " + furthestSwipeFromCentre);
                angle = angle + angleEdgeCorrection;

                // The aim is kept within 30 degrees either side of the goal. A downward swipe,
                // which can reach 180 times 3, ends up at one of these limits.
                if(angle < -30)
                    angle = -30;
                if(angle > 30)
                    angle = 30;
                
                goalKickStarted = true;

                playerScript.putArmsOut = false;
                float kickDistance = 55;

                // The player first faces the goal, then turns by the swipe angle, so zero means
                // straight at the goal.
                player.transform.LookAt(playerScript.teamGoal.transform);
                player.transform.Rotate(new Vector3(0, angle, 0));

                // The kick target is always 55 units ahead on the aimed line.
                playerScript.myNextTarget = player.transform.position + (player.transform.forward * kickDistance);

                playerScript.decisionType = Assets.Scripts.General.EnumClass.DecisionType.Kick;
                
                // The camera target is set 5 units behind the kicker, on the side away from the
                // goal, at height 3.
                Vector3 directionToBoard = (player.transform.position - playerScript.teamGoal.transform.position).normalized;
                nextCameraPosition = player.transform.position + (directionToBoard * 5f);
                nextCameraPosition = new Vector3(nextCameraPosition.x, 3, nextCameraPosition.z);
            }
            else if(Input.GetMouseButton(0))
            {  
                // Keeps the signed horizontal offset with the largest magnitude, so a swipe that
                // bulges left and then straightens still counts as a left drift.
                if(Mathf.Abs(Input.mousePosition.x - startKickGoalPos.x) > Mathf.Abs(furthestSwipeFromCentre))
                {
                    furthestSwipeFromCentre = Input.mousePosition.x - startKickGoalPos.x;
                }
            }
        }

        if(gameState == GameState.GoalKicked)
        {
            // On the first GoalKicked frame, the banner is shown for the result held in
            // previousScoreIsAGoal. The text offset is -6 for "Goal" and -8 for the other two
            // results.
            if(delayBeforeNextDecision == 0)
            {
                delayBeforeNextDecision = Time.time + 0.5f;
                float goalTextOffset = previousScoreIsAGoal == Assets.Scripts.General.EnumClass.GoalUmpireSignal.Goal ? -6f : (previousScoreIsAGoal == Assets.Scripts.General.EnumClass.GoalUmpireSignal.Behind ? -8f : -8f);
                countdownText.SetActive(true);
                countdownTextMesh.text = previousScoreIsAGoal == Assets.Scripts.General.EnumClass.GoalUmpireSignal.Goal ? "Goal" : (previousScoreIsAGoal == Assets.Scripts.General.EnumClass.GoalUmpireSignal.Behind ? "Behind" : "Out Of \nBounds");
                countdownTextMesh.transform.localPosition = new Vector3(goalTextOffset, countdownTextMesh.transform.localPosition.y, countdownTextMesh.transform.localPosition.z);
                nextCountdown = Time.time + 3f;
            }
            // The first expiry shows a wide shot for five seconds with the banner hidden; the
            // second, seen as the banner being inactive, returns to decisions and rolls the next
            // play, which may end the quarter instead.
            if(Time.time > delayBeforeNextDecision && Time.time > nextCountdown)
            {
                if(countdownText.activeInHierarchy)
                {
                    nextCountdown = Time.time + 5f;

                    // The look direction is taken from the target held before reassignment. When
                    // this is reached through Score, that target is the goal umpire position,
                    // giving (2,0,18) toward (52,2,25).
                    Vector3 lookDirection = new Vector3(52, 2, 25) - nextCameraPosition;
                    nextCameraPosition = new Vector3(30, 2, 10);
                    nextCameraRotation = Quaternion.LookRotation(lookDirection);
                    countdownText.SetActive(false);
                }
                else
                {
                    gameState = GameState.DecisionForward;
                    countdownText.SetActive(false);
                    delayBeforeNextDecision = 0;
                    randomizePlays();
                }
            }
        }

        // Camera ease speed by phase: fastest during the goal swipe, slow while the ball flies,
        // slowest after a score, and 1.5 otherwise.
        float transitionSpeed = gameState == GameState.GoalShotReady ? 3f : gameState == GameState.BallInPlay ? 0.7f : (gameState == GameState.GoalKicked ? 0.5f : 1.5f);
        // Lerping by speed times deltaTime closes a fixed share of the gap each frame. At 1.5 and
        // 60 fps that is 2.5 percent, so the camera slows as it nears its target.
        mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, nextCameraPosition, transitionSpeed * Time.deltaTime);
        mainCam.transform.rotation = Quaternion.Lerp(mainCam.transform.rotation, nextCameraRotation, Time.deltaTime * transitionSpeed);
    }

    /// <summary>
    /// Clears isJumping on every object tagged teammate or opposition. It is used before a new play
    /// is rolled or a period starts.
    /// </summary>
    private void resetPlayers()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("teammate");
            
        foreach(GameObject player in players)
        {
            player.GetComponent<AflPlayer>().isJumping = false;
        }

        players = GameObject.FindGameObjectsWithTag("opposition");
            
        foreach(GameObject player in players)
        {
            player.GetComponent<AflPlayer>().isJumping = false;
        }
    }

    /// <summary>
    /// Picks defenderChoice from the session's strategy and the past choices, then appends this
    /// turn's pair to both histories. The picks therefore see only earlier turns.
    /// </summary>
    void RunDefensiveAI()
    {
        // 0, 1 and 2 in turn. Cast directly, these give Long, Medium and Short.
        int turnInCycle = CurrentTurnTotal % 3;

        switch(aiLeadStrategy)
        {
            // Cycles Long, Medium, Short. ReverseOnly below cycles Short, Medium, Long.
            case AILeadStrategy.ForwardOnly:
            defenderChoice = (LeadChoice)turnInCycle;
            break;
            case AILeadStrategy.ReverseOnly:
            defenderChoice = (LeadChoice)(2 - turnInCycle);
            break;
            // Copies the forwards' previous choice, or Long on the first turn.
            case AILeadStrategy.PreviousOpponentChoice:
            if(previousForwardChoices.Count == 0)
            {
                defenderChoice = LeadChoice.Long;
            }
            else
            {
                defenderChoice = previousForwardChoices[previousForwardChoices.Count - 1];
            }
            break;
            // Repeats the last defender choice on cycle position 0 and steps it forward otherwise.
            // From Long on turns 1 and 2, it gives Medium, then Short, then Short again on turn 3.
            case AILeadStrategy.OneToTwo:
            if(previousDefenderChoices.Count == 0)
            {
                // RandomInt(2) gives 0 to 2, one of Long, Medium and Short, on the first turn.
                defenderChoice = (LeadChoice)RandomInt(2);
            }
            else
            {
                // The modulo 3 wraps Short back to Long when stepping.
                LeadChoice previous = previousDefenderChoices[previousDefenderChoices.Count - 1];
                if(turnInCycle == 0)
                {
                    defenderChoice = previous;
                }
                else
                {
                    defenderChoice = (LeadChoice)(((int)previous + 1) % 3);
                }
            }
            break;
            // The opposite pattern: it repeats on cycle positions 1 and 2 and steps forward on
            // position 0.
            case AILeadStrategy.TwoToOne:
            if(previousDefenderChoices.Count == 0)
            {
                defenderChoice = (LeadChoice)RandomInt(2);
            }
            else
            {
                LeadChoice previous = previousDefenderChoices[previousDefenderChoices.Count - 1];
                if(turnInCycle != 0)
                {
                    defenderChoice = previous;
                }
                else
                {
                    defenderChoice = (LeadChoice)(((int)previous + 1) % 3);
                }
            }
            break;
            // Steps one past the forwards' last choice, so Short is answered with Long. The empty
            // check uses the defender history, whose count always equals the forward history's.
            case AILeadStrategy.PreviousOpponentChoicePlusOne:
            if(previousDefenderChoices.Count == 0)
            {
                defenderChoice = (LeadChoice)RandomInt(2);
            }
            else
            {
                defenderChoice = (LeadChoice)(((int)previousForwardChoices[previousForwardChoices.Count - 1] + 1) % 3);
            }
            break;
            default:
            break;
        }

        // Appended after the pick, so the next turn reads this turn's choices as the previous
        // ones.
        previousForwardChoices.Add(forwardChoice);
        previousDefenderChoices.Add(defenderChoice);
        CurrentTurnTotal++;
    }

    /// <summary>
    /// Returns 0 to max inclusive. Unity's integer Random.Range excludes its upper bound, so max +
    /// 1 is passed; RandomInt(1) gives 0 or 1.
    /// </summary>
    private int RandomInt(int max)
    {
        return UnityEngine.Random.Range(0, max + 1);
    }

    
    /// <summary>
    /// Game ball. It is parented to whichever player holds it, and its BallState carries the
    /// carrier name and flight flags.
    /// </summary>
    public GameObject ball;
    
    TextMesh textMesh;
    
    [System.NonSerialized]
    public GameObject instructionCube;
    
    Quaternion nextCameraRotation;
    private bool takingAShot;
    private float startKickGoalTime;
    private Vector2 startKickGoalPos = Vector2.zero;
    public Assets.Scripts.General.EnumClass.GoalUmpireSignal previousScoreIsAGoal;
    public bool goalKickStarted;
    /// <summary>
    /// Signed pixel offset with the largest sideways drift during a goal swipe, measured from the
    /// swipe start.
    /// </summary>
    private float furthestSwipeFromCentre;
    private TextMesh countdownTextMesh;
    /// <summary>
    /// Shared delay: it times the quarter-end banner, the pause before a goal shot, and the
    /// GoalKicked banner. Zero means unarmed.
    /// </summary>
    private float delayBeforeNextDecision;

    /// <summary>
    /// Home plays given this quarter, reset at quarter start. It is read by the forced-play rule in
    /// randomizePlays.
    /// </summary>
    private int teammateShotsThisQuarter;
    private GameObject instructionHand;
    private GameObject instructionButton;
    private float instructionTimeStarted;
    /// <summary>
    /// Next blink time for the tutorial hand. The steps that blink toggle it every half second.
    /// </summary>
    private float anotherHalfSecond;
    private bool handActive = false;
    private InstructionTime currentInstruction;
    private Vector3 preInstructionPlayer1Position;
    private Vector3 preInstructionPlayer2Position;
    private GameObject instructionPlayer1;
    private GameObject instructionPlayer2;
    private Vector3 instructionHand_dragToPosition = Vector3.zero;
    /// <summary>
    /// True only on the first frame of a tutorial step, so each step's one-time setup runs once
    /// before being cleared.
    /// </summary>
    private bool instructionChanged = false;

    /// <summary>
    /// Advances the tutorial one step after 10 seconds or on any click. After the last step it
    /// restores the scene and returns to DecisionForward; otherwise it animates the current step's
    /// board, hand and players.
    /// </summary>
    private void doInstructionUpdateLogic()
    {
        // Any press skips straight to the next step, including a press on the board itself.
        if(Time.time > instructionTimeStarted + 10f || Input.GetMouseButtonDown(0))
        {
            if(currentInstruction == InstructionTime.KickAtGoal)
            {
                // Puts the two tutorial players back where PreInstruction saved them, and returns
                // the ball to HalfForward.
                instructionPlayer1.transform.position = preInstructionPlayer1Position;
                instructionPlayer2.transform.position = preInstructionPlayer2Position;
                instructionHand.SetActive(false);

                string playerName = "HalfForward";

                instructionPlayer1.GetComponent<AflPlayer>().putArmsOut = false;
                ball.transform.parent = GameObject.Find(playerName).transform;
                ballState.playerWithBallName = playerName;
                
                ball.transform.localPosition = new Vector3(0f, 1f, 1f);
                instructionPlayer1.transform.LookAt(GameObject.Find(playerName).transform);

                instructionCube.SetActive(false);
                instructionCube.transform.position = instructionBoard_StartingPosition;
                instructionCube.transform.eulerAngles = instructionBoard_StartingRotation;

                gameState = GameState.DecisionForward;
            }
            else
            {
                // Advancing flags the new step's setup and restarts both the 10-second timer and
                // the half-second blink timer.
                instructionChanged = true;
                currentInstruction++;
                instructionTimeStarted = Time.time;
                anotherHalfSecond = instructionTimeStarted + 0.5f;
            }
        }
        else
        {
            
            // Board pose shared by several steps: 2 units down and 7 ahead in its parent's space,
            // tilted 50 degrees.
            Vector3 endCubePos = new Vector3(0, -2, 7);
            Vector3 endCubeRot = new Vector3(50f, 0, 0);
            
            if(currentInstruction == InstructionTime.PreInstruction)
            {
                // The players' positions are saved before the tutorial moves them into a demo
                // layout.
                if(instructionChanged)
                {
                    preInstructionPlayer1Position = instructionPlayer1.transform.position;
                    preInstructionPlayer2Position = instructionPlayer2.transform.position;

                    instructionPlayer1.transform.position = new Vector3(44, 0.01f, 25);
                    instructionPlayer2.transform.position = new Vector3(45, 0.01f, 23);

                    instructionCube.SetActive(true);

                    textMesh.text = "You are playing as the home team\nforward line, and have to ouscore the\naway team, controlled by the computer";
                }

                Quaternion endQuat = Quaternion.Euler(endCubeRot);
                instructionCube.transform.localPosition = Vector3.Lerp(instructionCube.transform.localPosition, endCubePos, 6f * Time.deltaTime);
                instructionCube.transform.rotation = Quaternion.Lerp(instructionCube.transform.rotation, endQuat, Time.deltaTime * 6);
            }
            else if(currentInstruction == InstructionTime.FirstKick)
            {
                    
                if(instructionChanged)
                {
                    instructionHand_dragToPosition = Vector3.zero;
                    instructionHand.transform.localPosition = new Vector3(-1, 3.5f, 3);
                    instructionHand.transform.rotation = Quaternion.Euler(new Vector3(0, -96, 150));

                    textMesh.text = "Each play you start with the ball and\nneed to kick to one of your forwards\n into space and attempt a mark.\n Our player starts with ball,\n   where the hand is pointing ";
                }

                // The hand blinks every half second to point out the ball carrier.
                if(Time.time > anotherHalfSecond)
                {
                    handActive = !handActive;
                    instructionHand.SetActive(handActive);
                    anotherHalfSecond = Time.time + 0.5f;
                }

            }
            else if(currentInstruction == InstructionTime.DragPlayer)
            {
                if(instructionChanged)
                {
                    textMesh.text = "Before you press Play, drag your\n  players to give them a direction\n to lead to.\nTry to lead somewhere the opposition\n won't be.";
                    instructionHand.SetActive(true);
                    instructionHand.transform.localPosition = new Vector3(-.6f, 2.5f, 3);
                    instructionHand_dragToPosition = new Vector3(-1, 3, 3f);
                }

                // The hand eases toward the drag end point, then the path markers appear and the
                // drag restarts.
                instructionHand.transform.localPosition = Vector3.Lerp(instructionHand.transform.localPosition, instructionHand_dragToPosition, 2f * Time.deltaTime);
                // Spheres are created on each frame the hand is within 0.05 units. They are
                // parented to the hand, so they move with it.
                if(Vector3.Distance(instructionHand.transform.localPosition, instructionHand_dragToPosition) < 0.05f)
                {
                    createPlayerPathSphere(new Vector3(44, 0.01f, 25), instructionHand.transform);
                    createPlayerPathSphere(new Vector3(40, 0.01f, 30), instructionHand.transform);
                    createPlayerPathSphere(new Vector3(36, 0.01f, 36), instructionHand.transform);
                }

                // Near the end point, the markers are cleared when exactly three playerPath
                // objects exist, and the hand snaps back to start the drag again.
                if(Vector3.Distance(instructionHand.transform.localPosition, instructionHand_dragToPosition) < 0.008f)
                {
                    GameObject[] currentPlays = GameObject.FindGameObjectsWithTag("playerPath");

                    if(currentPlays.Length == 3)
                    {
                        // Remove the old paths
                        for(int i = currentPlays.Length - 1; i >= 0; i--)
                        {
                            Destroy(currentPlays[i]);
                        }
                    }

                    instructionHand.transform.localPosition = new Vector3(-.6f, 2.5f, 3);
                }

            }
            else if(currentInstruction == InstructionTime.TapPlayButton)
            {
                if(instructionChanged)
                {
                    instructionHand.transform.localRotation = Quaternion.Euler(0, -290, 0);
                    instructionHand.transform.localPosition = new Vector3(-.5f, -3.6f, 4f);
                    handActive = true;
                    instructionHand.SetActive(handActive);

                    // Removes any markers left by the drag demo before the Play button step.
                    GameObject[] currentPlays = GameObject.FindGameObjectsWithTag("playerPath");
                    int playCount = currentPlays.Length;

                    if(playCount > 0)
                    {
                        // Remove the old paths
                        for(int i = playCount - 1; i >= 0; i--)
                        {
                            Destroy(currentPlays[i]);
                        }
                    }
                    

                    textMesh.text = "After dragging your players,\nthe white dots will indicate the path\nWhen you are happy to play,\n press the Play button";
                }

                if(Time.time > anotherHalfSecond)
                {
                    handActive = !handActive;
                    instructionHand.SetActive(handActive);
                    anotherHalfSecond = Time.time + 0.5f;
                }
                // The board eases up to (0,1,7) in its parent's space, clear of the button the
                // hand points at.
                instructionCube.transform.localPosition = Vector3.Lerp(instructionCube.transform.localPosition, new Vector3(0, 1, 7), 6f * Time.deltaTime);
                
            }
            else if(currentInstruction == InstructionTime.TapToPass)
            {
                if(instructionChanged)
                {
                    // The board snaps back to the shared low pose. The hand starts hidden, and the
                    // blink below shows it half a second later.
                    instructionCube.transform.localPosition = endCubePos;
                    instructionCube.transform.rotation = Quaternion.Euler(endCubeRot);
                    instructionHand.transform.localPosition = new Vector3(-2f, -0.9f, 5f);
                    handActive = false;
                    instructionHand.SetActive(handActive);
                }

                if(Time.time > anotherHalfSecond)
                {
                    handActive = !handActive;
                    instructionHand.SetActive(handActive);
                    anotherHalfSecond = Time.time + 0.5f;
                }

                // Set every frame in this step, not just on its first frame.
                textMesh.text = "After pressing play, the players will run\nthe path you set for them.\nTo kick it to them, tap the screen\nwhere you want the ball to land";
            }
            else
            {
                if(instructionChanged)
                {
                    instructionCube.transform.localPosition = Vector3.Lerp(instructionCube.transform.localPosition, new Vector3(0, 1, 7), 6f * Time.deltaTime);
                    instructionHand.transform.localPosition = new Vector3(-.5f, -3, 3);
                    instructionHand.SetActive(true);
                    // Stages a goal shot: the first tutorial player stands facing the goal
                    // collider with the ball in its right hand. The camera is snapped, not eased,
                    // to eye level.
                    instructionPlayer1.transform.position = new Vector3(44, 0.01f, 36);
                    instructionPlayer1.transform.LookAt(goalCollider.transform);
                    instructionPlayer1.GetComponent<AflPlayer>().putArmsOut = true;
                    // The carrier name is changed too, so other code that reads BallState sees
                    // this player holding the ball.
                    ball.transform.parent = instructionPlayer1.GetComponent<AflPlayer>().rightHand.transform;
                    ballState.playerWithBallName = instructionPlayer1.name;
                    ball.transform.localPosition = new Vector3(0f, 0.1f, 0.1f);
                    instructionPlayer2.transform.position = new Vector3(46, 0.01f, 27);

                    nextCameraPosition = new Vector3(instructionPlayer1.transform.position.x, 1.8f, instructionPlayer1.transform.position.z);
                    mainCam.transform.position = nextCameraPosition;
                    Vector3 direction = instructionPlayer1.GetComponent<AflPlayer>().teamGoalPosition - instructionPlayer2.transform.position;
                    nextCameraRotation = Quaternion.LookRotation(direction);
                    mainCam.transform.rotation = nextCameraRotation;

                    textMesh.text = "The players will attempt\nto mark the ball.\nIf you take the mark kick\nthe ball at goal by flicking the\nball straight up the screen\n";
                    instructionHand_dragToPosition = new Vector3(-.5f, -.5f, 3);
                }

                // The hand repeatedly slides up from (-.5,-3,3) and snaps back once within 0.03
                // units, acting out the upward flick.
                instructionHand.transform.localPosition = Vector3.Lerp(instructionHand.transform.localPosition, instructionHand_dragToPosition, 1.5f * Time.deltaTime);
                if(Vector3.Distance(instructionHand.transform.localPosition, instructionHand_dragToPosition) < 0.03f)
                {
                    instructionHand.transform.localPosition = new Vector3(-.5f, -3, 3);
                }

                instructionCube.transform.localPosition = Vector3.Lerp(instructionCube.transform.localPosition, new Vector3(0, 2, 7), 6f * Time.deltaTime);
            }

        
            // Cleared after any non-advancing frame, so each step's setup runs on its first frame
            // only.
            instructionChanged = false;
        }
    }
}
