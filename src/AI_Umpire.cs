/*
 * Sets an umpire's facing and animator parameters from the game state held by the GameManager on
 * the ball. Start caches the ball's components and offsets the first decision. Update picks a
 * target about once a second and turns toward it or, once near it, toward the ball. Position
 * itself is never written here.
 */
using UnityEngine;
using System;
using Assets.Scripts.General;

public class AI_Umpire : MonoBehaviour
{
	GameManager gameManager;
    GameObject ball;
	private float nextUpdate;
	private float timeBetweenDecisions = 1f;
    Animator anim;
	public Vector3 startingPosition;
	BallState ballState;
	Vector3 myNextTarget;
	Quaternion myNextRotation;

	void Start()
	{
        anim = GetComponent<Animator>();
        if (ball == null)
        {
            ball = GameObject.Find("ball");   
        }
        
        ballState = ball.GetComponent<BallState>();
		gameManager = ball.GetComponent<GameManager>();
		UnityEngine.Random.InitState(DateTime.Now.Millisecond + GetInstanceID());

		// Range(1, 100) takes ints and excludes 100, so the first decision comes 0.01 to 0.99
		// seconds after Start, which spreads several umpires' decisions apart.
		nextUpdate = Time.time + (float)UnityEngine.Random.Range(1, 100) / 100;

        startingPosition = transform.position;
        myNextTarget = startingPosition;
        myNextRotation = transform.rotation;
	}

	void Update()
	{
		if (Time.time > nextUpdate)
		{
			if (gameManager.gameState == GameManager.GameState.GoalKicked)
			{
				// AFTER GOAL KICK, return to starting position
				myNextTarget = startingPosition;
				anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Moving);
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMoving.Running);
				// Returning skips both the nextUpdate reset and the rotation step, so this branch
				// is checked again every frame while the state lasts.
				return;
			}
			else if (gameManager.gameState == GameManager.GameState.GoalShot || gameManager.gameState == GameManager.GameState.GoalShotReady)
			{
				// FIND A GOOD POSITION IN FRONT OF GOAL
                myNextTarget = new Vector3(-10 * ball.transform.position.normalized.x, 2, -10 * ball.transform.position.normalized.z);
                // The target is 10 units opposite the ball's direction from the origin, at height
                // 2. For example, a ball at (50, 0, 0) gives (-10, 2, 0). If that is over 50 units
                // away, the umpire heads back to its starting position instead.
                float max_Umpire_Distance = 50;
                if (Vector3.Distance(myNextTarget, transform.position) > max_Umpire_Distance)
                {
                    myNextTarget = startingPosition;
                }

			}
			// Within 1 unit counts as arrived, and the target's y is included in this distance.
			bool IAmInPosition = (myNextTarget - transform.position).sqrMagnitude <= 1 ? true : false;

            if (IAmInPosition)
			{
				anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Idle);
				var playerToBallRotation = Quaternion.LookRotation(ball.transform.position - transform.position).eulerAngles;
				// The facing is decided here once a second; the umpire turns toward it 5 degrees a frame.
				myNextRotation = Quaternion.Euler(playerToBallRotation); // in this way my character always looks at the ball
			}
			else
			{
                anim.SetInteger("AnimToPlay", (int)EnumClass.AnimToPlay.Moving);
                anim.SetInteger("SubAnimToPlay", (int)EnumClass.SubAnimToPlayMoving.Walking);
                // we have computed our target? then go there
				var playerToMyTargetRotation = Quaternion.LookRotation(myNextTarget - transform.position).eulerAngles;
				myNextRotation = Quaternion.Euler(playerToMyTargetRotation);
			}

			nextUpdate = Time.time + timeBetweenDecisions;
		}
		transform.rotation = Quaternion.RotateTowards(transform.rotation, myNextRotation, 5f);
    }
}
