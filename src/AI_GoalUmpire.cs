/*
 * Controls a goal umpire that watches the ball during goal shots and signals the result once a
 * goal is kicked. Update picks a look target about once a second and turns toward it a little
 * every frame. LateUpdate then poses the arm bones after the Animator has run, so the signal
 * replaces the animated arms on every frame of the GoalKicked state. Game state and the last score
 * come from the GameManager on the object named "ball".
 */
using UnityEngine;
using Assets.Scripts.General;
using GoalUmpireSignal = Assets.Scripts.General.EnumClass.GoalUmpireSignal;

public class AI_GoalUmpire : MonoBehaviour
{
    GameManager gameManager;
    GameObject ball;
    private float nextUpdate;
    private Animator anim;

    public Vector3 startingPosition;

    BallState ballState;
    Vector3 myNextTarget;

    float timeBetweenDecisions = 1f;

    Vector3 lookAtPositionStraight = new Vector3(50, 2, 50);
    /// <summary>
    /// Kept between decisions, so in any state other than the three handled below the umpire keeps
    /// facing its last target.
    /// </summary>
    Vector3 lookAtPosition;

    public Transform rightArm;
    public Transform leftArm;
    void Start()
    {
        anim = GetComponent<Animator>();

        if (ball == null)
        {
            ball = GameObject.Find("ball");
        }
        ballState = ball.GetComponent<BallState>();
        gameManager = ball.GetComponent<GameManager>();

        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond + GetInstanceID());
        // Range(1, 100) returns 1 to 99, which staggers the first decision by 0.01 to 0.99
        // seconds.
        nextUpdate = Time.time + UnityEngine.Random.Range(1, 100) / 100f;
        startingPosition = transform.position;
        myNextTarget = startingPosition;
        lookAtPosition = lookAtPositionStraight;
    }

    void Update()
    {
        if (Time.time > nextUpdate)
        {
            if (gameManager.gameState == GameManager.GameState.GoalKicked)
            {
                lookAtPosition = lookAtPositionStraight;
            }
            else if (gameManager.gameState == GameManager.GameState.GoalShotReady || gameManager.gameState == GameManager.GameState.GoalShot)
            {
                // Uses y 1 so the umpire looks at the ball's ground position and does not tilt up
                // toward a high kick.
                lookAtPosition = new Vector3(ball.transform.position.x, 1, ball.transform.position.z);
            }


            //stagger nextUpdate of decision making
            nextUpdate = Time.time + timeBetweenDecisions;


        }

        Vector3 newRotation = Quaternion.LookRotation(lookAtPosition - transform.position).eulerAngles;
        // Turns at most 5 degrees per frame toward the chosen point.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(newRotation), 5f); //smoothly rotate


    }

    void LateUpdate()
    {
        // Both arms are posed in LateUpdate so these rotations come after animation for the frame.
        // The right arm goes up for a Goal or a Behind; only a Goal also raises the left arm.
        if (gameManager.gameState == GameManager.GameState.GoalKicked)
        {
            if(gameManager.previousScoreIsAGoal == GoalUmpireSignal.Goal || gameManager.previousScoreIsAGoal == GoalUmpireSignal.Behind)
            {
                 rightArm.localRotation = Quaternion.Euler(0, 0, -160);
                rightArm.GetChild(0).localRotation = Quaternion.Euler(0, 0, 9);
                rightArm.GetChild(0).GetChild(0).localRotation = Quaternion.Euler(100, 0, 0);
            }
            if(gameManager.previousScoreIsAGoal == GoalUmpireSignal.Goal)
            {

            leftArm.localRotation = Quaternion.Euler(0, 0, 160);
            leftArm.GetChild(0).localRotation = Quaternion.Euler(0, 0, 0);
            leftArm.GetChild(0).GetChild(0).localRotation = Quaternion.Euler(90, 0, 0);
            }
        }
    }
}
