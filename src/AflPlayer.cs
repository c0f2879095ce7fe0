/*
 * Runs one AFL player: Start sorts teammates, opponents and goals by this object's tag, and Update
 * runs a state machine on GameManager.gameState. During play, at intervals, it broadcasts
 * "DoAIBehaviour" so behaviour components can add WeightedDirection candidates to
 * desiredDirections. The heaviest candidate becomes the decision, then Run, Jump, Kick or Walk is
 * carried out through movement, animator parameters and BallPass. Ball ownership is shared through
 * BallState.playerWithBallName, which is compared with GameObject names. Timers in Update end
 * jumps and bumps, LateUpdate poses the arms for running marks, and trigger contact with another
 * player starts a bump.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.General;
using System;
using DecisionType = Assets.Scripts.General.EnumClass.DecisionType;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;
using GoalUmpireSignal = Assets.Scripts.General.EnumClass.GoalUmpireSignal;

public class AflPlayer : MonoBehaviour
{
    public float maxSpeed;
    /// <summary>
    /// Forward speed for Run, recalculated at each decision from the angle to the target.
    /// </summary>
    [System.NonSerialized]
    public float workSpeed;
    /// <summary>
    /// Cleared by doSlowUpdates whenever the ball is in the air.
    /// </summary>
    [System.NonSerialized]
    public List<Vector3> playerPath = new List<Vector3>();
    private float nextUpdate;
    /// <summary>
    /// Seconds between decisions during MarkTaken and GoalShot; BallInPlay uses a fixed 0.5 seconds
    /// instead.
    /// </summary>
    public float decisionUpdateFrequency = 0.2f;
    private Vector3 dir = Vector3.zero;
    private Vector3 nextTarget = Vector3.zero;
    public Vector3 newRotation = Vector3.zero;
    public GameObject rightHand;
    public GameObject hips;
    /// <summary>
    /// Rebuilt empty before each broadcast and filled by the receivers of "DoAIBehaviour".
    /// </summary>
    public List<WeightedDirection> desiredDirections;

    //ball & game state items
    public GameObject ball;
    [System.NonSerialized]
    public BallState ballState;
    [System.NonSerialized]
    public GameManager gameManager;

    //decisions
    public DecisionType previousDecisionType;
    public DecisionType decisionType;
    public AnimationDecision animationDecision;
    public string reasonDescription = string.Empty;

    /// <summary>
    /// Not read in this class; other components can read it because it is public.
    /// </summary>
    public float DistanceICanJump = 4f;

    /// <summary>
    /// Distance to the ball's target jumping height, recomputed at each decision tick. It is set to
    /// 1000 when the ball is not in the air, so it never counts as close in that case.
    /// </summary>
    public float distanceToJumpingHeight = 1000f;

    //goals
    [System.NonSerialized]
    public GameObject teamGoal;
    [System.NonSerialized]
    public Vector3 teamGoalPosition;
    [System.NonSerialized]
    public GameObject oppositionGoal;
    [System.NonSerialized]
    public Vector3 oppGoalPosition;

    [System.NonSerialized]
    public GameObject[] teammates;
    [System.NonSerialized]
    public GameObject[] oppositionPlayers;

    //passes
    [System.NonSerialized]
    public BallPass ballPass;
    public Vector3 myNextTarget;

    //movement
    [System.NonSerialized]
    public bool canSpawnThisTime = true;
    public bool isJumping;
    [System.NonSerialized]
    public Vector3 startingPosition;
    [System.NonSerialized]
    public Animator anim;

    /// <summary>
    /// Time the current jump ends; 0 means no jump timer is running.
    /// </summary>
    private float timeToJumpEnd;

    public bool isBumped;
    /// <summary>
    /// Time the current bump ends; 0 means no bump timer is running, and OnTriggerEnter only starts
    /// a new one then.
    /// </summary>
    public float timetoBumpedEnd;
    public Transform rightArm;
    public Transform leftArm;

    public bool isRunningMark;

    [System.NonSerialized]
    public float distFromOppGoal;
    [System.NonSerialized]
    public float distFromTeamGoal;
    /// <summary>
    /// Set by doSlowUpdates: true when the player is farther from its own goal than from the
    /// opposition goal.
    /// </summary>
    public bool imADefender;

    /// <summary>
    /// Next time doSlowUpdates runs; it reschedules itself one second ahead.
    /// </summary>
    public float nextSlowUpdatedItems;

    public bool bumpingEnabled;

    /// <summary>
    /// Set during a running mark and read by LateUpdate to pose the arms.
    /// </summary>
    public bool putArmsOut;
    [System.NonSerialized]
    public bool isFirstDecisionAfterMark;

    /// <summary>
    /// Keeps the DecisionForward reset to a single pass. It is cleared again once the game is in
    /// BallInPlay, MarkTaken or GoalShot.
    /// </summary>
    [System.NonSerialized]
    public bool hasResetPosition;

    /// <summary>
    /// Next time the idle animation may change. 0 marks a fresh idle spell and forces the base Idle
    /// parameters to be set.
    /// </summary>
    private float timeToChangeIdleAnimation;

    /// <summary>
    /// Makes the first GoalKicked frame reset to idle before the celebrations begin.
    /// </summary>
    private bool firstReactionAfterGoalKick;

    /// <summary>
    /// Seeding from the clock's milliseconds alone means players started in the same millisecond
    /// share a seed.
    /// </summary>
    void Start()
    {
        //initialise the randomizer
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);

        //get the animator, used to call the correct animations
        anim = GetComponent<Animator>();

        //get the ball object
        if (ball == null)
        {
            // Falls back to a scene lookup only when no ball was assigned in the inspector.
            ball = GameObject.Find("ball");
        }

        //set decision time for players
        nextUpdate = 0;


        //configure teams
        if (tag == "teammate")
        {
            // Team membership is only worked out from tags: a "teammate" sees "opposition" as its
            // enemy, and any other tag gets the reverse, including goals.
            teammates = GameObject.FindGameObjectsWithTag("teammate");
            oppositionPlayers = GameObject.FindGameObjectsWithTag("opposition");
            teamGoal = GameObject.Find("teamGoal");
            oppositionGoal = GameObject.Find("oppositionGoal");
        }
        else
        {
            teammates = GameObject.FindGameObjectsWithTag("opposition");
            oppositionPlayers = GameObject.FindGameObjectsWithTag("teammate");
            teamGoal = GameObject.Find("oppositionGoal");
            oppositionGoal = GameObject.Find("teamGoal");
        }

        //note that these are the level 0 on Y axis

        teamGoalPosition = new Vector3(teamGoal.transform.position.x, 0f, teamGoal.transform.position.z);
        // Goal positions are flattened to y 0 so distances and look rotations stay on the ground
        // plane.
        oppGoalPosition = new Vector3(oppositionGoal.transform.position.x, 0f, oppositionGoal.transform.position.z);

        //get ball state and ball pass objects
        ballState = ball.GetComponent<BallState>();
        // BallPass must be on the same object; the Kick branch calls it.
        ballPass = GetComponent<BallPass>();

        //get game manager
        gameManager = ball.GetComponent<GameManager>();

        //the starting position is used to return the player to a general location on field
        startingPosition = transform.position;


        // The first GoalKicked frame after start resets the animation before celebrating.
        isJumping = false;
        firstReactionAfterGoalKick = true;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Does the checks that can wait a second: recomputes distances to both goals and the defender
    /// flag. It snaps y back to 0.01 for grounded decisions, since animation can lift the player
    /// off the ground. It also drops any stored path once the ball is airborne.
    /// </summary>
    void doSlowUpdates()
    {
        distFromOppGoal = Vector3.Distance(oppGoalPosition, transform.position);
        distFromTeamGoal = Vector3.Distance(teamGoalPosition, transform.position);

        imADefender = distFromTeamGoal > distFromOppGoal ? true : false;

        if (!isJumping && !isBumped)
        {
            if (decisionType == DecisionType.Idle || decisionType == DecisionType.Run || decisionType == DecisionType.Kick || decisionType == DecisionType.Walk || decisionType == DecisionType.Bump)
            {
                // Jump and any other decision not listed keep their height, so marks are not
                // pulled to the ground mid-air.
                transform.position = new Vector3(transform.position.x, .01f, transform.position.z);
            }
        }

        //kill path if ball is now in the air for some reason
        if (playerPath.Count > 0 && ballState.inAir)
        {
            playerPath = new List<Vector3>();
        }

        nextSlowUpdatedItems = Time.time + 1f; //every second

    }

    private int RandomInt(int minInt, int maxInt)
    {
        // Integer Range excludes its maximum, so adding 1 makes maxInt reachable: RandomInt(3, 7)
        // returns 3 to 7.
        return UnityEngine.Random.Range(minInt, maxInt + 1);
    }


    void Update()
    {
        if (decisionType != DecisionType.Idle)
        {
            // Any non-idle frame restarts the idle spell, so the next Idle picks an animation at
            // once.
            timeToChangeIdleAnimation = 0;
        }

        if (Time.time > nextSlowUpdatedItems)
        {
            doSlowUpdates();
        }


        if (timetoBumpedEnd > 0) //player has been bumped, untimestamp once bump is over
        {
            // When a bump ends, the player is put back on the ground, goes Idle and clears the
            // timer, so the next decision tick can choose again.
            if (Time.time > timetoBumpedEnd)
            {
                transform.position = new Vector3(transform.position.x, .01f, transform.position.z);
                anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
                isBumped = false;
                decisionType = DecisionType.Idle;
                timetoBumpedEnd = 0;
            }
        }

        if (timeToJumpEnd > 0) //player is jumping, so untimestamp once it is over
        {
            // When a jump ends, the player comes back down as a walker. Clearing isRunningMark and
            // putArmsOut stops LateUpdate from overriding the arms.
            if (Time.time > timeToJumpEnd)
            {
                isJumping = false;
                anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Moving);
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMoving.Walking);
                isRunningMark = false;
                putArmsOut = false;

                //need to reset position because of RootMotion (animation translates players Y position off the axis
                transform.position = new Vector3(transform.position.x, .01f, transform.position.z);
                decisionType = DecisionType.Walk;
                animationDecision = AnimationDecision.None;
                reasonDescription = "Walking after marking";
                timeToJumpEnd = 0;
            }
        }

        //manage decisions based on game state
        switch (gameManager.gameState)
        {
            case GameManager.GameState.DecisionForward: //eg first kick
                // Runs once per DecisionForward. HalfBack and HalfForward go back to their exact
                // start; the HalfForward also takes the ball.
                if (!hasResetPosition)
                {
                    firstReactionAfterGoalKick = true;
                    if (name == "HalfForward" || name == "HalfBack")
                    {
                        transform.position = startingPosition;

                        if (name == "HalfBack")
                        {
                            // The HalfBack's start becomes the mark position for the restart, and
                            // that mark is flagged as too far away for a set shot.
                            gameManager.markPosition = startingPosition;
                            gameManager.markPositionCloseEnoughSetShot = false;
                        }
                        else
                        {
                            // Parenting the ball to the right hand makes it follow the animated
                            // hand. The ball is marked as held by this player and not in the air.
                            ball.transform.parent = rightHand.transform;
                            ballState.playerWithBallName = name;
                            ballState.inAir = false;
                            ballState.ballTargetJumpingHeight = Vector3.zero;
                            transform.LookAt(teamGoalPosition);

                            ball.transform.localPosition = new Vector3(0f, 0.1f, 0.1f);
                        }
                    }
                    else if (canSpawnThisTime)
                    {
                        // Players that can spawn near their start are offset by 0 to 5 units on x
                        // and z. The rest scatter across x 20 to 80 and z 100 to 200, since 50 +
                        // RandomInt(-30, 30) spans 20 to 80.
                        transform.position = new Vector3(startingPosition.x + RandomInt(0, 5), 0, startingPosition.z + RandomInt(0, 5));
                    }
                    else
                    {
                        transform.position = new Vector3(50 + RandomInt(-30, 30), 0, 150 + RandomInt(-50, 50));
                    }                    
                    transform.rotation = Quaternion.Euler(Vector3.zero);
                    hasResetPosition = true;
                }

                // The next decision in play is then treated as the first after a mark.
                isFirstDecisionAfterMark = true;

                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.NormalIdle);
                anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);

                decisionType = DecisionType.Idle;
                animationDecision = AnimationDecision.None;
                break;
            // Only the ball holder faces the goal; everyone else uses the normal idle.
            case GameManager.GameState.Instructions: //only applies if this player has the ball
                if (ballState.playerWithBallName == name)
                {
                    newRotation = Quaternion.LookRotation(teamGoal.transform.position - transform.position).eulerAngles; //look at the goal
                    anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.StillIdle); //animation where the player holds the ball at the ready with both arms
                }
                else
                {
                    anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
                    anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.NormalIdle);
                }
                break;
            case GameManager.GameState.GoalKicked:

                if (firstReactionAfterGoalKick)
                {
                    // The first frame only resets to idle. Every later frame in this state sets
                    // Celebration and rolls a new sub animation, 0 to 2 for a "teammate" goal and
                    // 3 to 5 for the other side.
                    anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.NormalIdle);
                    anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
                    firstReactionAfterGoalKick = false;
                }
                else
                {
                    anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Celebration); // game excited animation (toggle while point awarded)
                                                      //go, goal
                    if (tag == "teammate")
                    {
                        anim.SetInteger("SubAnimToPlay", gameManager.previousScoreIsAGoal == GoalUmpireSignal.Goal ? RandomInt(0, 2) : (int)EnumClass.SubAnimToPlayCelebration.Upset);
                    }
                    else
                    {
                        anim.SetInteger("SubAnimToPlay", gameManager.previousScoreIsAGoal == GoalUmpireSignal.Goal ? RandomInt(3, 5) : (int)EnumClass.SubAnimToPlayCelebration.Happy);
                    }
                }
                break;
            // Placed before the play cases, but as a switch label it only catches states not
            // listed elsewhere.
            default: //use in case something breaks
                decisionType = DecisionType.Idle;
                dir = startingPosition - transform.position;
                break;

            case GameManager.GameState.BallInPlay:
            case GameManager.GameState.MarkTaken:
            case GameManager.GameState.GoalShot:
                // Leaving the restart state lets the next DecisionForward reset positions again.
                hasResetPosition = false;

                if (Time.time > nextUpdate)
                {

                    previousDecisionType = decisionType;

                    // distanceToJumpingHeight still holds the value from the previous tick here.
                    // Within maxSpeed units of the ball's landing height, decisions run every 0.02
                    // seconds.
                    if (distanceToJumpingHeight < maxSpeed)
                    {
                        nextUpdate = Time.time + .02f; //do more decisions as ball gets to the player
                    }
                    else if (gameManager.gameState == GameManager.GameState.BallInPlay)
                    {
                        nextUpdate = Time.time + .5f; //play game at normal speed during ball in play
                    }
                    else
                    {
                        nextUpdate = Time.time + decisionUpdateFrequency;
                    }


                    if (ballState.inAir)
                    {
                        distanceToJumpingHeight = Vector3.Distance(transform.position, ballState.ballTargetJumpingHeight);
                    }
                    else
                    {
                        distanceToJumpingHeight = 1000;
                    }

                    //loop through the different defs of behaviours attached to game object, 
                    //Each behaviour inspects the environment and returns a set of WeightedDirections
                    desiredDirections = new List<WeightedDirection>();
                    // BroadcastMessage calls every receiver on this object and its children before
                    // it returns, so desiredDirections is complete when the loop below reads it.
                    BroadcastMessage("DoAIBehaviour", SendMessageOptions.DontRequireReceiver);

                    //loop through DesiredDirections and decide which has the highest weight
                    float highestWeight = 0f;

                    // Strict comparison keeps the first of equal weights, and weights of 0 or less
                    // are never chosen. If nothing qualifies, the previous decision, direction and
                    // target stay. For example, Run 0.5, Kick 0.8 and Walk 0.8 give Kick.
                    foreach (WeightedDirection wd in desiredDirections)
                    {
                        if (highestWeight < wd.weight)
                        {
                            decisionType = wd.decisionType;
                            dir = wd.direction;
                            highestWeight = wd.weight;
                            nextTarget = wd.nextTarget;
                            animationDecision = wd.animationDecision;
                            reasonDescription = wd.reasonDescription;
                        }
                    }

                    myNextTarget = nextTarget;

                    //once final decision has been made, work out best rotation/speed for the decision
                    if (decisionType == DecisionType.Run)
                    {
                        // Vector3.Angle returns 0 to 180 degrees. The wider the turn, the lower
                        // the speed: a target 50 degrees off gives 0.6 of maxSpeed. At 60 degrees
                        // or more the player re-decides after 0.01 seconds, and from 80 degrees it
                        // stops until it has turned.
                        newRotation = Quaternion.LookRotation(myNextTarget - transform.position).eulerAngles;
                        float myAngle = Vector3.Angle(myNextTarget - transform.position, transform.forward);

                        if (myAngle < 20 || myAngle > 340)
                        {
                            workSpeed = maxSpeed; //full speed
                        }
                        else if (myAngle < 40 || myAngle > 320)
                        {
                            workSpeed = maxSpeed*.8f; //mid speed
                        }
                        else if (myAngle < 60 || myAngle > 300)
                        {
                            workSpeed = maxSpeed *.6f; //mid speed
                        }
                        else if (myAngle < 80 || myAngle > 280)
                        {
                            workSpeed = maxSpeed *.4f; //mid speed
                            nextUpdate = Time.time + .01f;
                        }
                        else
                        {
                            workSpeed = maxSpeed * 0f; //slow speed
                            nextUpdate = Time.time + .01f;
                        }



                    }

                    // A holder that stays idle keeps facing its own team goal.
                    if (decisionType == DecisionType.Idle && ballState.playerWithBallName == name && !isJumping) //player is holding ball but not passing ball
                    {
                        newRotation = Quaternion.LookRotation(teamGoalPosition - transform.position).eulerAngles; //look at the goal                
                    }
                }
                break;
            case GameManager.GameState.GoalShotReady:
                if (Time.time > nextUpdate)
                {
                    // Players not kicking go idle. The kicker, after kicking, is returned to plain
                    // idle at the next tick.
                    if (decisionType != DecisionType.Kick)
                    {
                        decisionType = DecisionType.Idle;
                        dir = startingPosition - transform.position;
                    }
                    else
                    {
                        if (animationDecision == AnimationDecision.IdleAfterKick)
                        {
                            anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.NormalIdle);
                            anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
                            decisionType = DecisionType.Idle;
                            animationDecision = AnimationDecision.None;
                        }
                    }
                }

                break;

        }

        if (decisionType == DecisionType.Idle)
        {
            // The IdleForContest branch does not reschedule, so it reapplies its animation every
            // frame. The other branch picks a new idle every 3 to 7 whole seconds.
            if (Time.time > timeToChangeIdleAnimation)
            {
                if (animationDecision == AnimationDecision.IdleForContest)
                {
                    anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
                    anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.IdleWaitingForContest); //holding ball behind back

                }
                else
                {
                    if (timeToChangeIdleAnimation == 0)
                    {
                        anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
                        anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.NormalIdle);
                    }

                    // This overrides the sub animation just set: the holder uses StillIdle, others
                    // get a random idle from 0 to 5.
                    if (ballState.playerWithBallName == name)
                    {
                        newRotation = Quaternion.LookRotation(teamGoal.transform.position - transform.position).eulerAngles; //look at the goal
                        anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.StillIdle); //holding ball
                    }
                    else
                    {
                        anim.SetInteger("SubAnimToPlay", RandomInt(0, 5));
                    }
                    timeToChangeIdleAnimation = Time.time + RandomInt(3, 7); //change animation 3-7s      
                }
            }

            if (!isJumping)
            {
                if (ballState.playerWithBallName == name)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(newRotation), Time.deltaTime*5); //hold the ball after kick towards goal
                }
                else
                {
                    if (animationDecision != AnimationDecision.IdleAfterKick)
                    {
                        if(gameManager.gameState == GameManager.GameState.MarkTaken || gameManager.gameState == GameManager.GameState.GoalShot || gameManager.gameState == GameManager.GameState.GoalShotReady)
                        {
                            // Turns toward the ball flattened to the ground when nobody holds it,
                            // otherwise toward the holder. The holder is found by name each frame,
                            // so holder names must match GameObject names.
                            Vector3 whereBallIs = ballState.playerWithBallName == string.Empty ? new Vector3(ball.transform.position.x, 0f, ball.transform.position.z) : GameObject.Find(ballState.playerWithBallName).transform.position;
                            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(whereBallIs - transform.position), Time.deltaTime * 1f); //turn to watch the ball
                        }
                    }
                }
            }

        }


        // Applied after the Idle block, so a watching decision always ends on the contest idle
        // animation.
        if (animationDecision == AnimationDecision.IdleWatching)
        {
            anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
            anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayIdle.IdleWaitingForContest);
        }

        if ((decisionType == DecisionType.Run))
        {
            anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMoving.Running);
            anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Moving);

            if (!isJumping)
            {                
                // While jumping, the player keeps its facing; otherwise it turns at most 5 degrees
                // per frame.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(newRotation), 5f); //smoothly rotate
            }

            //move to the decision position
            transform.Translate(Vector3.forward * Time.deltaTime * workSpeed);
        }
        else if (decisionType == DecisionType.Jump)
        {
            // The animator parameters are set every frame of the jump, but the end timer is only
            // set when a jump begins. High marks last 1.6 seconds, straight marks 1.4 and running
            // marks 1.1.
            anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Marking);

            if (animationDecision == AnimationDecision.JumpMarkHigh)
            {
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMarking.High);  //high mark
            }
            else if (animationDecision == AnimationDecision.JumpMarkStraight)
            {
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMarking.Straight);
                if (previousDecisionType == DecisionType.Idle)
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * (maxSpeed / 2));
                }
                else
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * (maxSpeed / 2));
                }
            }
            else
            {
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMarking.RunningMark); // running mark
                isRunningMark = true;
                putArmsOut = true; //used in late update
                // A running mark keeps moving at 0.8 of maxSpeed and sets putArmsOut for
                // LateUpdate.
                transform.Translate(Vector3.forward * Time.deltaTime * maxSpeed * .8f);
            }

            if (!isJumping)
            {
                if (animationDecision == AnimationDecision.JumpMarkHigh)
                {
                    timeToJumpEnd = Time.time + 1.6f;
                }
                else if (animationDecision == AnimationDecision.JumpMarkStraight)
                {
                    timeToJumpEnd = Time.time + 1.4f;
                }
                else
                {
                    timeToJumpEnd = Time.time + 1.1f;
                }
                isJumping = true;
            }
        }
        else if (decisionType == DecisionType.Kick) // ball in play so kick it
        {
            // Pass strength is 0.2, raised to 0.5 for a set shot or for a target whose z is below
            // 0.2.
            float howStrongKick = .2f;

            // Decisions and idle animation changes both wait 3 seconds, so the kick animation can
            // play out.
            nextUpdate = Time.time + 3f;
            timeToChangeIdleAnimation = nextUpdate;

            if (gameManager.gameState == GameManager.GameState.GoalShotReady) //extra strong kick for shot at goal
            {
                howStrongKick = .5f;
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayKicking.SetGoal);
            }
            else if (myNextTarget.z < .200) //goal shot
            {
                howStrongKick = .5f;
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayKicking.SetGoal);
            }            
            else
            {
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayKicking.SetPass);
            }

            anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Kicking);

            ballPass.targetPosition = myNextTarget;
            ballPass.Projectile = ball.transform;
            // Ownership is cleared before the pass, so no player is treated as holding the ball
            // while it travels.
            ballState.playerWithBallName = string.Empty;
            ballPass.Pass(howStrongKick);

            // The Kick branch runs for one frame only. IdleAfterKick then stops the idle
            // watch-turn until GoalShotReady or a new decision replaces it.
            decisionType = DecisionType.Idle;
            animationDecision = AnimationDecision.IdleAfterKick;
        }
        else if (decisionType == DecisionType.Walk)
        {
            // The player only turns when more than 1 unit from the target (squared distance above
            // 1). This branch sets the walking animation but does not translate the transform
            // itself.
            if ((myNextTarget - transform.position).sqrMagnitude > 1)
            {
                newRotation = Quaternion.LookRotation(myNextTarget - transform.position).eulerAngles; //dont change rotation if already close - which can happen when getting ready to mark
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(newRotation), 5f);
            }

            anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Moving);
            anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMoving.Walking);
        }

    }

    void LateUpdate()
    {
        // Runs after the Animator, so these fixed bone rotations replace the animated arm pose for
        // the frame. Each arm is checked for null on its own.
        if (putArmsOut)
        {
            if (rightArm != null)
            {
                rightArm.localRotation = Quaternion.Euler(23f, -7f, -80f);
                rightArm.GetChild(0).localRotation = Quaternion.Euler(82f, 20f, 24f);
                rightArm.GetChild(0).GetChild(0).localRotation = Quaternion.Euler(-2f, 9f, 33f);
            }

            if (leftArm != null)
            {
                leftArm.localRotation = Quaternion.Euler(100f, 35f, 147f);
                leftArm.GetChild(0).localRotation = Quaternion.Euler(70f, -70f, -150f);
                leftArm.GetChild(0).GetChild(0).localRotation = Quaternion.Euler(10f, -10f, -35f);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (bumpingEnabled)
        {
            // Only contact with a player tagged "teammate" or "opposition" counts; all other
            // triggers are ignored.
            if (other.gameObject.tag == "teammate" || other.gameObject.tag == "opposition")
            {
                isBumped = true;
                decisionType = DecisionType.Bump;
                anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Bumped);
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayBumping.HalfBumped);

                // The timer only starts when no bump is running, so repeated contacts do not
                // extend it. The bump lasts 0.2 seconds, and the timer check in Update then ends
                // it.
                if (timetoBumpedEnd == 0)
                {
                    nextUpdate = Time.time + .2f;
                    timetoBumpedEnd = Time.time + .2f;
                }
            }
        }
    }
}
