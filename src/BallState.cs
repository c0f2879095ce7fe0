/*
 * Tracks the football's flight and possession and turns its position into scoring calls. BallPass
 * writes the flight targets and times while the ball is kicked. An empty playerWithBallName means
 * nobody holds the ball. Update shows the trail only while the ball is loose and reports goals,
 * behinds or out of bounds to GameManager. OnTriggerEnter turns contact with a player into a
 * catch, a mark or a fumbled bounce.
 */
using UnityEngine;


public class BallState : MonoBehaviour
{
    /// <summary>
    /// These are the points where the falling ball passes jumping, stretch and low reach heights.
    /// BallPass.SimulateProjectile fills them along with the matching inAirEndTime values.
    /// </summary>
    public Vector3 ballTargetJumpingHeight;
    public Vector3 ballTargetStretchHeight;
    public Vector3 ballTargetLowHeight;

    public Vector3 ballTargetLowHitGround;
    public bool inAir;
    public float inAirEndTimeJumpingHeight;
    public float inAirEndTimeStretchHeight;
    public float inAirEndTimeLowHeight;
    public bool hasHitGround;
    public float nextUpdate;

	/// <summary>
	/// BallPass's flight loop stops as soon as a name is set here.
	/// </summary>
	public string playerWithBallName = string.Empty;

	GameManager gameManager;
	// Use this for initialization
	public void Start()
	{
		gameManager = GetComponent<GameManager>();
        trailRenderer = GetComponent<TrailRenderer>();

	}
    TrailRenderer trailRenderer;
    bool isTrailActive;
	// Update is called once per frame
	public void Update()
	{
        // isTrailActive makes the trail's enabled flag change only when the ball switches between
        // loose and held.
        if(playerWithBallName == string.Empty  && !isTrailActive)
        {
            trailRenderer.enabled = true;
            isTrailActive = true;
        }
        else if(playerWithBallName != string.Empty && isTrailActive )
        {
            trailRenderer.enabled = false;
            isTrailActive = false;
        }
		if (Time.time > nextUpdate)
		{
			nextUpdate = Time.time + 0.1f;
		}
        if ((gameManager.gameState == GameManager.GameState.BallInPlay || gameManager.gameState == GameManager.GameState.GoalShotReady) && transform.position.z < 0)
        {
            // Once the ball crosses z < 0, x decides the score. Strictly between 47 and 53 is a
            // goal, and from 41 up to 47 or from 53 up to 59 is a behind. For example, x = 50 is a
            // goal, x = 55 a behind and x = 60 out of bounds.
            if (transform.position.x > 47 && transform.position.x < 53)
            {
                gameManager.Score("teamGoal", "Goal!");
            }
            else if ((transform.position.x >= 53 && transform.position.x < 59) || (transform.position.x > 41 && transform.position.x <= 47))
            {
                //BEHIND
                gameManager.Score("teamGoal", "Behind");
            }
            else 
            {
                //OUT OF BOUNDS
                gameManager.Score("teamGoal", "Out of Bounds");
            }
        }
        else if(gameManager.gameState == GameManager.GameState.GoalShotReady && hasHitGround)
        {
            // A set shot that lands without crossing the line is also called out of bounds.
            gameManager.Score("teamGoal", "Out of Bounds");
        }
	}

	public void OnTriggerEnter(Collider other)
	{
		// Contacts count only while play is live and nobody holds the ball.
		if (gameManager.gameState == GameManager.GameState.BallInPlay && playerWithBallName == string.Empty)
		{

            if (other.transform.name == "Terrain")
            {
                hasHitGround = true;
            }
            else if ((other.transform.tag == "teammate" || other.transform.tag == "opposition" || other.transform.tag == "rightHand"))
            {

                // A hand collider's AflPlayer is taken from its root object, while a body collider
                // carries it directly.
                AflPlayer thePlayer = other.transform.tag == "rightHand" ? other.transform.root.gameObject.GetComponent<AflPlayer>() : other.gameObject.GetComponent<AflPlayer>();

                // here we detect the pickup on right hand rather than body and let hand do distance calculations. 
                // When successful, it places ball into hand and carries ball around
                float ballPickupDistance = 0.3f;
                if (other.transform.tag == "rightHand" || Vector3.Distance(thePlayer.rightHand.transform.position, transform.position) < ballPickupDistance)
                {
                    transform.parent = thePlayer.rightHand.transform;
                    transform.localPosition = new Vector3(0, 0.1f, 0.1f); //what i want, attach and place attop hand so it doesnt flip over
                    playerWithBallName = thePlayer.name;
                    inAir = false;
                    Vector3 markPosition = new Vector3(transform.position.x, 0.01f, transform.position.z);
                    //special case when attacker is high marking, dont mark as opposition drop the ball!
                    if (thePlayer.imADefender)
                    {
                        hasHitGround = true;
                    }
                    else if(!hasHitGround) {
                        thePlayer.gameManager.markPosition = markPosition;
                        // A mark within 55 units of the player's team goal is flagged as close
                        // enough for a set shot.
                        thePlayer.gameManager.markPositionCloseEnoughSetShot = (Vector3.Distance(thePlayer.gameManager.markPosition ,thePlayer.teamGoal.transform.position) < 55);
                        thePlayer.gameManager.gameState = GameManager.GameState.MarkTaken;
                    }
                }
                else // pick up ball high or low
                {
                    // On a fumble, clearing the holder name keeps BallPass's flight loop running.
                    // Pass with no delay then kicks the ball toward a point 5 units in front of
                    // the player.
                    inAir = false;
                    ballTargetJumpingHeight = Vector3.zero;
                    thePlayer.ballPass.targetPosition = thePlayer.transform.position + (thePlayer.transform.forward * 5);
                    thePlayer.ballPass.Projectile = thePlayer.ball.transform;
                    thePlayer.ballState.playerWithBallName = string.Empty;
                    float TimeToDelay = 0f;
                    thePlayer.ballPass.Pass(TimeToDelay);
                    hasHitGround = true;


                }

            }
        }
	}



}
