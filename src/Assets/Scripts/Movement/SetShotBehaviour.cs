using UnityEngine;
using DecisionType = Assets.Scripts.General.EnumClass.DecisionType;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;

namespace Assets.Scripts.Movement
{
    /// <summary>
    /// The set shot after a mark within range: the holder stands and turns to the goal (AflPlayer
    /// turns an idle holder toward teamGoalPosition), and once he faces it the kick can be swiped
    /// (GoalShotReady).
    /// </summary>
    public class SetShotBehaviour : MonoBehaviour
    {
        // Facing the goal within this many degrees counts as lined up.
        public float facingTolerance = 5f;

        private AflPlayer aflPlayer;

        void Start()
        {
            aflPlayer = GetComponent<AflPlayer>();
        }

        void DoAIBehaviour()
        {
            GameManager gameManager = aflPlayer.gameManager;
            if (gameManager.gameState == GameManager.GameState.GoalShot && aflPlayer.ballState.playerWithBallName == name)
            {
                aflPlayer.desiredDirections.Add(new WeightedDirection(Vector3.zero, 10f, DecisionType.Idle, aflPlayer.teamGoalPosition, AnimationDecision.None, "Lining up the set shot"));
                if (Vector3.Angle(transform.forward, aflPlayer.teamGoalPosition - transform.position) < facingTolerance)
                {
                    gameManager.gameState = GameManager.GameState.GoalShotReady;
                }
            }
        }
    }
}
