/*
 * Cycles the scene through the scenarios of TestStartingPositions, one per play. A left click
 * while the game is in DecisionForward places the ball at a fixed point and passes it toward a
 * fixed target, moving the state to BallInPlay. Once the state becomes anything other than those
 * two, Update advances the scenario index, waits two seconds, writes that scenario's six positions
 * into the named players' startingPosition and resets their rotation, then returns to
 * DecisionForward. The first click uses the scene's own layout, since no scenario is applied until
 * a play has ended.
 */
using UnityEngine;
using CommonScripts;
using Rand = UnityEngine.Random;
using Assets.TestScene;
using Assets.Scripts.Movement;

public class testManager : MonoBehaviour
{
    public GameObject fullFoward;
    public GameObject fullBack;
    BallPass ballPass;
    public GameObject ball;
	BallState ballState;
    GameManager gameManager;
    Vector3 nextTarget            = Vector3.zero;
    Vector3 velocity              = Vector3.zero;
    /// <summary>
    /// Starts at -1 so the first advance yields index 0; after the last entry it wraps to 0, e.g.
    /// with thirty entries index 29 goes back to 0.
    /// </summary>
    int currentTestStartingPosition = -1;
    /// <summary>
    /// Zero means no change is pending; otherwise it holds the time at which to apply the next
    /// scenario, Time.time + 2, which can never be zero.
    /// </summary>
    float TimeToChange = 0;
    TestStartingPositions testStartingPositions;

    /// <summary>
    /// Needs objects named Kicker and ball carrying BallPass, GameManager and BallState;
    /// GameObject.Find returns null for a missing name, and the GetComponent call on it then
    /// throws.
    /// </summary>
    void Start()
    {
        testStartingPositions = new TestStartingPositions();

        TimeToChange = 0;
        ballPass = GameObject.Find("Kicker").GetComponent<BallPass>();
        ball = GameObject.Find("ball");
        gameManager = ball.GetComponent<GameManager>();
		ballState = ball.GetComponent<BallState>();
        gameManager.gameState = GameManager.GameState.DecisionForward;
		ballState.playerWithBallName = "";


    }
    void Update()
    {
        if (TimeToChange == 0)
        {
            if (gameManager.gameState != GameManager.GameState.DecisionForward && gameManager.gameState != GameManager.GameState.BallInPlay)
            {
                TimeToChange = Time.time + 2;

                if (currentTestStartingPosition < testStartingPositions.startingPositionsList.Count-1)
                {
                    currentTestStartingPosition ++;
                }
                else
                {
                    currentTestStartingPosition = 0;
                }
            }
        }
        else if (TimeToChange < Time.time)
        {
            TimeToChange = 0;

            GameObject.Find("teammate1").GetComponent<AflPlayer>().startingPosition = testStartingPositions.startingPositionsList[currentTestStartingPosition].teammate1;
            // Resetting each rotation to identity makes every scenario start facing the same way,
            // whatever the last play left.
            GameObject.Find("teammate1").GetComponent<AflPlayer>().transform.rotation = Quaternion.Euler(Vector3.zero);
            GameObject.Find("teammate2").GetComponent<AflPlayer>().startingPosition = testStartingPositions.startingPositionsList[currentTestStartingPosition].teammate2;
            GameObject.Find("teammate2").GetComponent<AflPlayer>().transform.rotation = Quaternion.Euler(Vector3.zero);
            GameObject.Find("teammate3").GetComponent<AflPlayer>().startingPosition = testStartingPositions.startingPositionsList[currentTestStartingPosition].teammate3;
            GameObject.Find("teammate3").GetComponent<AflPlayer>().transform.rotation = Quaternion.Euler(Vector3.zero);

            GameObject.Find("opponent1").GetComponent<AflPlayer>().startingPosition = testStartingPositions.startingPositionsList[currentTestStartingPosition].opponent1;
            GameObject.Find("opponent1").GetComponent<AflPlayer>().transform.rotation = Quaternion.Euler(Vector3.zero);
            GameObject.Find("opponent2").GetComponent<AflPlayer>().startingPosition = testStartingPositions.startingPositionsList[currentTestStartingPosition].opponent2;
            GameObject.Find("opponent2").GetComponent<AflPlayer>().transform.rotation = Quaternion.Euler(Vector3.zero);
            GameObject.Find("opponent3").GetComponent<AflPlayer>().startingPosition = testStartingPositions.startingPositionsList[currentTestStartingPosition].opponent3;
            GameObject.Find("opponent3").GetComponent<AflPlayer>().transform.rotation = Quaternion.Euler(Vector3.zero);

            // Setting DecisionForward here lets the click check below fire on this same frame.
            gameManager.gameState = GameManager.GameState.DecisionForward;
        }

        if (gameManager.gameState == GameManager.GameState.DecisionForward)
        {
            if (Input.GetMouseButtonDown(0))
            {
				ball.transform.position = new Vector3(55, 0.5f, 60);
                nextTarget = new Vector3(53, 0, 23);
                ballPass.targetPosition = nextTarget;
                ballPass.Projectile = ball.transform;
				// Clearing the holder name marks the ball as loose before it is passed, and a
				// new launch has not hit the ground yet.
				ballState.playerWithBallName =  "";
				ballState.hasHitGround = false;
                float leadTime = 0.2F;
                ballPass.Pass(leadTime);
                gameManager.gameState = GameManager.GameState.BallInPlay;
            }
        }
    }
}
