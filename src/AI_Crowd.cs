/*
 * Drives one spectator in the crowd: it turns to watch the ball during goal shots, plays a
 * celebration after a goal kick, and otherwise stays idle. State comes from the GameManager and
 * BallState on the object named "ball". Decisions run about once a second, and each instance
 * starts at a random offset so the crowd does not react in lockstep. Rotation is eased a few
 * degrees every frame, whether or not a decision ran.
 */
using UnityEngine;
using Assets.Scripts.General;
using GoalUmpireSignal = Assets.Scripts.General.EnumClass.GoalUmpireSignal;

public class AI_Crowd : MonoBehaviour
{
    GameManager gameManager;
    GameObject ball;
    private float nextUpdate;
    private Animator anim;

    public bool imAChild;
    public Vector3 startingPosition;

    BallState ballState;
    Vector3 myNextTarget;

    float timeBetweenDecisions = 1f;

    /// <summary>
    /// Facing used outside goal shots; the y of 2 keeps the view level with a spectator's height.
    /// </summary>
    Vector3 lookAtPositionStraight = new Vector3(50, 2, 50);
    void Start()
    {
        anim = GetComponent<Animator>();

        if (ball == null)
        {
            ball = GameObject.Find("ball");
        }
        ballState = ball.GetComponent<BallState>();
        gameManager = ball.GetComponent<GameManager>();

        // The seed adds the instance ID so spectators started in the same millisecond roll
        // different values. Range(1, 100) gives 1 to 99, so the first decision lands 0.01 to 0.99
        // seconds after start.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond + GetInstanceID());
        nextUpdate = Time.time + UnityEngine.Random.Range(1, 100)/100f;
        startingPosition = transform.position;
        myNextTarget = startingPosition;
    }

    void Update()
    {
        if (Time.time > nextUpdate)
        {

            
           // The return comes before nextUpdate is rescheduled, so while GoalKicked lasts this
           // branch runs every frame. It re-rolls the celebration each time and skips the Idle
           // override and rotation below.
           if (gameManager.gameState == GameManager.GameState.GoalKicked)
            {
                myNextTarget = transform.position;
                UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
                if (tag == "teammatecrowd")
                {
                    // Integer Range excludes its maximum, so a goal picks sub animation 0, 1 or 2
                    // for "teammatecrowd" and 3, 4 or 5 for everyone else.
                    anim.SetInteger("SubAnimToPlay", gameManager.previousScoreIsAGoal == GoalUmpireSignal.Goal ? UnityEngine.Random.Range(0, 3) : (int)EnumClass.SubAnimToPlayCelebration.Upset);
                }
                else
                {
                    anim.SetInteger("SubAnimToPlay", gameManager.previousScoreIsAGoal == GoalUmpireSignal.Goal ? UnityEngine.Random.Range(3, 6) : (int)EnumClass.SubAnimToPlayCelebration.Happy);
                }
                anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Celebration);
                return;
            }
           else if (gameManager.gameState == GameManager.GameState.GoalShot || gameManager.gameState == GameManager.GameState.GoalShotReady)
            {
                if(imAChild)
                {
                    // The target lies 10 units from the origin, pointing from the ball toward (50,
                    // 0, 0). If it is more than 50 units from where the spectator now stands, the
                    // spectator keeps its starting position instead.
                    Vector3 position = new Vector3(50, 0, 0);
                    Vector3 direction = (position - ball.transform.position).normalized;
                    myNextTarget = new Vector3(10 * direction.x, 2, 10 * direction.normalized.z);
                    float desiredDist = 50;

                    if (Vector3.Distance(myNextTarget, transform.position)> desiredDist) //too far away
                    {
                        myNextTarget = startingPosition;
                    }
                }
                anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
            }

            //stagger nextUpdate of decision making
            nextUpdate = Time.time + timeBetweenDecisions;


        }

        
        // Runs every frame outside goal kicks, so any animation chosen above is set back to Idle.
        anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle); //skip walking

        //set rotation
        Vector3 lookAtPosition = ((gameManager.gameState == GameManager.GameState.GoalShot || gameManager.gameState == GameManager.GameState.GoalShotReady) ? new Vector3(ball.transform.position.x, 2, ball.transform.position.z) : lookAtPositionStraight);
        // During goal shots the spectator looks at the ball flattened to y 2; otherwise it looks
        // at the fixed straight-ahead point. RotateTowards turns at most 5 degrees per frame.
        Vector3 newRotation = Quaternion.LookRotation(lookAtPosition - transform.position).eulerAngles;
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(newRotation), 5f); //smoothly rotate
    }
}
