using UnityEngine;
using DecisionType = Assets.Scripts.General.EnumClass.DecisionType;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;

namespace Assets.Scripts.Movement
{
    /// <summary>
    /// The ball holder kicks to the point the field was tapped at, once the tap has put the ball in
    /// play; AflPlayer's Kick branch then passes it with BallPass. A ball held after it has hit the
    /// ground, or after a defender's touch, is out of play until the next play.
    /// </summary>
    public class KickBehaviour : MonoBehaviour
    {
        private AflPlayer aflPlayer;

        void Start()
        {
            aflPlayer = GetComponent<AflPlayer>();
        }

        void DoAIBehaviour()
        {
            GameManager gameManager = aflPlayer.gameManager;
            if (gameManager.gameState == GameManager.GameState.BallInPlay && aflPlayer.ballState.playerWithBallName == name && !aflPlayer.ballState.hasHitGround && gameManager.kickToTarget != Vector3.zero)
            {
                aflPlayer.desiredDirections.Add(new WeightedDirection(gameManager.kickToTarget - transform.position, 10f, DecisionType.Kick, gameManager.kickToTarget, AnimationDecision.None, "Kicking to the tapped point"));
            }
        }
    }
}
