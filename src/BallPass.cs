using UnityEngine;
using System.Collections;

public class BallPass : MonoBehaviour
{
	public float firingAngle = 45.0f; // Firing angle
	public float gravity = 9.8f; // Gravity

	public Vector3 targetPosition; // Target object(green sphere) position
	public Transform Projectile;
    private Transform myTransform;
    public float timeToDelay;
    public float flightDuration;
    /// <summary>
    /// Vx and Vy are fields that SimulateProjectile reads every frame; SimulateJump keeps its own.
    /// </summary>
    public float Vx;
    public float Vy;
    public BallState ballState;

	void Awake()
	{

	}
    void Start()
    {
    }

	public void Pass(float TimeToDelay) // here we provide the delay
	{
		timeToDelay = TimeToDelay;
		myTransform = transform;
        // Projectile must be assigned before Pass is called.
        ballState = Projectile.GetComponent<BallState>();

        // we start the loop
        StartCoroutine(SimulateProjectile());


	}

	public void Jump(AflPlayer player)
	{


		myTransform = player.transform;

		StartCoroutine(SimulateJump(player));
        
	}

	IEnumerator SimulateProjectile(bool firstTIme = true)
	{

        ballState.ballTargetLowHitGround = targetPosition;
        bool isFalling = false;
        if (timeToDelay > 0) // delay if needed
		{
			yield return new WaitForSeconds(timeToDelay);
		}
        
        // Only the first launch marks the ball in the air; bounces pass false.
        ballState.inAir = firstTIme;
        // The ball is put at ground level before measuring, so the arc starts from the ground.
        Projectile.position = new Vector3(Projectile.position.x, 0.01f, Projectile.position.z);

		// Calculate distance to target
		float target_Distance = Vector3.Distance(Projectile.position, targetPosition);


		// Calculate the velocity needed to throw the object to the target at specified angle.
		float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

		// Extract the X  Y componenent of the velocity

        Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
		Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // projectile_Velocity holds the squared launch speed (d*g/sin 2θ), hence the square roots.
        // Example: 20 units at 45° with g 9.8 gives 196, so Vx = Vy ≈ 9.9, a peak of 5, about 1.01
        // s rising and 2.02 s in flight.
        float maxBallHeight = (Vy * Vy)/(2 * gravity);
        float goingUpTime = Mathf.Sqrt((2 * maxBallHeight) / gravity);
        flightDuration = goingUpTime * 2;

        //jumping height calculation
        // Time to fall from the peak to 2.4 (jumping reach); 1.8 (stretch) and 1.2 (low) below
        // work the same way. A height the ball never reaches takes the peak's time and point.
        float highMarkgoingdownttime = Mathf.Sqrt(Mathf.Max(0f, (2 * (maxBallHeight - 2.4f)) / gravity));
        ballState.inAirEndTimeJumpingHeight = Time.time + goingUpTime + highMarkgoingdownttime;
        Vector3 projectileDirection = (targetPosition - Projectile.position).normalized;
        //normalized hit direction * distance its gone at speed over time to peak jumping height
        float jumpingHighDistance = Vx * (goingUpTime + highMarkgoingdownttime);
        // normalised direction * distnace where it will hit when some1 jumping max height
        ballState.ballTargetJumpingHeight = Projectile.position + projectileDirection * jumpingHighDistance;

        // stretch calculcation
        float stretchMarkgoingdownttime = Mathf.Sqrt(Mathf.Max(0f, (2 * (maxBallHeight - 1.8f)) / gravity));
        ballState.inAirEndTimeStretchHeight = Time.time + goingUpTime + stretchMarkgoingdownttime;
        float stretchDistance = Vx * (goingUpTime + stretchMarkgoingdownttime);
        ballState.ballTargetStretchHeight = Projectile.position + projectileDirection * stretchDistance;

        //low mark calculation
        float lowMarkgoingdownttime = Mathf.Sqrt(Mathf.Max(0f, (2 * (maxBallHeight - 1.2f)) / gravity));
        ballState.inAirEndTimeLowHeight = Time.time + goingUpTime + lowMarkgoingdownttime;
        float lowDistance = Vx * (goingUpTime + lowMarkgoingdownttime);
        ballState.ballTargetLowHeight = Projectile.position + projectileDirection * lowDistance;

        // Translate moves in local space, so this facing makes local Z point at the target.
        Projectile.rotation = Quaternion.LookRotation(targetPosition - Projectile.position);
        float elapse_time = 0;

		//Calculate elapsed time
		float startingTime = Time.time; // this is for linear increment to calculate time elapsed
		//Calulcate X and Y positiont simulateneously until it hits the ground.
        Projectile.transform.parent = null;
        // Alternate frames advance the elapsed time before or after the step, so vertical speed is
        // taken at the start of one step and at the end of the next.
        bool calculatElapsedFirst = true;
		// The isFalling check keeps the loop from stopping at once, since the ball starts at 0.01;
		// it ends once the ball is falling and below 0.15, or a player holds it.
		while ((Projectile.transform.position.y > 0.15f || !isFalling) && ballState.playerWithBallName == string.Empty)
		{
            float preBallMovementY = Projectile.transform.position.y; // so our ball can know if it has began to fall or not
            if(ballState.playerWithBallName != string.Empty)
            {
                break; // player has got the ball, no need to continue calculating movement
            }
            // elapse_time grows by this amount every pass, so this is the time since the last
            // frame.
            float TimedeltaTime = Time.time - (startingTime + elapse_time); // a difference in time between last frame and current frame. A much smaller number than 1 (1 = 1 second);

            // in my original calculations I integrate velocities first then positions (first loop: integrate velocities, second loop: integrate positions)
            // Furthermore I want to check whether the position should be calculated as well to see if they latest iteration was gonna overshoot
            // so I should only add elaspe time if I'm going to perform a position iteration
            // first check of calculation iteration will be velocities, so we no longer need to add elapse time!
            if (calculatElapsedFirst)
            {
                elapse_time += TimedeltaTime;
            }
            Projectile.Translate(0, (Vy - (gravity * elapse_time)) * TimedeltaTime, Vx * TimedeltaTime);
            // otherwise calculate elapsed time after position calculation OK at the end before the loop
            if (!calculatElapsedFirst)
            {
                elapse_time += TimedeltaTime;
            }
            calculatElapsedFirst = !calculatElapsedFirst;

			// the ball has begun to fall
            if(Projectile.transform.position.y < preBallMovementY)
            {
                isFalling = true;
            }
            // Using above equations you are effectively calulcating the Projectile X and Y position simulateneously at each time interval.
			yield return null;

		} // keep doing it until it hit's the ground (y position)
        ballState.inAir = false;
        if (ballState.playerWithBallName == string.Empty)
        {
            ballState.hasHitGround = true;
            float minDistBall_to_point_for_recalc = 2;
            if (target_Distance > minDistBall_to_point_for_recalc)
            {
                timeToDelay = 0;
                // Bounce toward 15% of the last distance, straight ahead. Example: 20 gives 3,
                // which is over 2 so it bounces again to 0.45, which is not, so it stops.
                targetPosition = Projectile.transform.position + Projectile.forward * (target_Distance*0.15f);
                targetPosition = new Vector3(targetPosition.x,0.1f,targetPosition.z);
                StartCoroutine(SimulateProjectile(false));
            }
        }

    }

	IEnumerator SimulateJump(AflPlayer player)
	{
		// The jump starts 2.5 s after Jump is called.
		yield return new WaitForSeconds(2.5f);
		player.isJumping = true;

		// Calculate distance to target
		float target_Distance = Vector3.Distance(myTransform.position, targetPosition);

		// Calculate the velocity needed to throw the object to the target at specified angle.
		float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

		// Extract the X  Y componenent of the velocity

		float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
		float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Time to cover the horizontal distance; the loop also ends early once something else
        // clears isJumping.
        flightDuration = target_Distance / Vx;

        myTransform.rotation = Quaternion.LookRotation(targetPosition - myTransform.position);
		float elapse_time = 0;

		while (elapse_time < flightDuration)
		{
			if (player.isJumping == false) // player has landed from jump
			{
				player.gameObject.GetComponent<Animator>().SetBool("isMarkingHigh", false);
				break;
			}
			myTransform.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

			elapse_time += Time.deltaTime;

			yield return null;

		}
        player.isJumping = false;
		player.gameObject.GetComponent<Animator>().SetBool("isMarkingHigh", false);
	}
}
