using UnityEngine;
using DecisionType = Assets.Scripts.General.EnumClass.DecisionType;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;

namespace Assets.Scripts.Movement
{
    /// <summary>
    /// While the ball is in the air, each player that spawned this play runs to where it comes down
    /// to reach height (BallState.ballTargetJumpingHeight), going round an opponent in his way, waits
    /// there if early, and jumps as it arrives: a mark, or a spoil for a defender. The catch itself is
    /// BallState's. With the ball not in the air, players stand and watch.
    /// </summary>
    public class ContestBehaviour : MonoBehaviour
    {
        // Jump this long before the ball is due at reach height; a ball higher than highBallHeight
        // then is marked or spoiled high. Closer to the spot than waitingDistance, wait for it.
        public float jumpTime = 0.1f;
        public float highBallHeight = 3.5f;
        public float waitingDistance = 1f;

        private AflPlayer aflPlayer;

        void Start()
        {
            aflPlayer = GetComponent<AflPlayer>();
        }

        void DoAIBehaviour()
        {
            BallState ballState = aflPlayer.ballState;
            if (!ballState.inAir)
            {
                aflPlayer.desiredDirections.Add(new WeightedDirection(Vector3.zero, 0.5f, DecisionType.Idle, transform.position, AnimationDecision.IdleWatching, "Watching the play"));
                return;
            }

            // A jump already under way runs its course.
            if (aflPlayer.isJumping || !aflPlayer.canSpawnThisTime)
            {
                return;
            }

            Vector3 ballTarget = new Vector3(ballState.ballTargetJumpingHeight.x, transform.position.y, ballState.ballTargetJumpingHeight.z);
            Vector3 toBall = ballTarget - transform.position;
            float timeToBall = ballState.inAirEndTimeJumpingHeight - Time.time;

            if (aflPlayer.distanceToJumpingHeight < aflPlayer.DistanceICanJump && timeToBall < jumpTime)
            {
                bool highBall = aflPlayer.ball.transform.position.y > highBallHeight;
                AnimationDecision jump = aflPlayer.imADefender ? (highBall ? AnimationDecision.JumpSpoilHigh : AnimationDecision.JumpSpoilStraight) : (highBall ? AnimationDecision.JumpMarkHigh : AnimationDecision.JumpMarkStraight);
                aflPlayer.desiredDirections.Add(new WeightedDirection(toBall, 10f, DecisionType.Jump, ballTarget, jump, aflPlayer.imADefender ? "Jumping to spoil" : "Jumping to mark"));
            }
            else if (toBall.magnitude < waitingDistance)
            {
                aflPlayer.desiredDirections.Add(new WeightedDirection(Vector3.zero, 5f, DecisionType.Idle, ballTarget, AnimationDecision.IdleForContest, "Waiting for the ball"));
            }
            else
            {
                GameObject opponent = OpponentInTheWay(toBall);
                if (opponent != null)
                {
                    // Aim 1m to the right of him, then straight at the ball once he is clear.
                    Vector3 pastOpponent = opponent.transform.position + Quaternion.Euler(0, 90, 0) * toBall.normalized;
                    aflPlayer.desiredDirections.Add(new WeightedDirection(pastOpponent - transform.position, 5f, DecisionType.Run, pastOpponent, AnimationDecision.RunAroundOpponent, "Running around an opponent"));
                }
                else
                {
                    aflPlayer.desiredDirections.Add(new WeightedDirection(toBall, 5f, DecisionType.Run, ballTarget, AnimationDecision.None, "Running to the ball"));
                }
            }
        }

        // AflPlayer takes no decisions after a score, so the watching ends here and leaves the
        // player to its reaction to the score.
        void Update()
        {
            if (aflPlayer.gameManager.gameState == GameManager.GameState.GoalKicked && aflPlayer.animationDecision == AnimationDecision.IdleWatching)
            {
                aflPlayer.animationDecision = AnimationDecision.None;
            }
        }

        // An opponent ahead of this player, nearer than the ball and within 1m of the line to it.
        GameObject OpponentInTheWay(Vector3 toBall)
        {
            foreach (GameObject opponent in aflPlayer.oppositionPlayers)
            {
                Vector3 toOpponent = opponent.transform.position - transform.position;
                float angle = Vector3.Angle(toBall, toOpponent);
                if (angle < 90 && toOpponent.magnitude < toBall.magnitude && toOpponent.magnitude * Mathf.Sin(angle * Mathf.Deg2Rad) < 1f)
                {
                    return opponent;
                }
            }
            return null;
        }
    }
}
