using UnityEngine;
using DecisionType = Assets.Scripts.General.EnumClass.DecisionType;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;

namespace Assets.Scripts.Movement
{
    /// <summary>
    /// The away side's lead: on its first decision after the mark that starts the play, each away
    /// player that spawned this play leads toward the ball holder as far as GameManager's guess at
    /// the forward's lead (defenderChoice, picked in RunDefensiveAI), until the ball is kicked. He
    /// stops short of the holder, nearestToHolder away at the closest.
    /// </summary>
    public class DefensiveLeadBehaviour : MonoBehaviour
    {
        public float longLead = 15f;
        public float mediumLead = 10f;
        public float shortLead = 5f;
        public float nearestToHolder = 5f;

        private AflPlayer aflPlayer;
        private Vector3 leadTarget;
        private bool isLeading;

        void Start()
        {
            aflPlayer = GetComponent<AflPlayer>();
        }

        void DoAIBehaviour()
        {
            GameManager gameManager = aflPlayer.gameManager;
            BallState ballState = aflPlayer.ballState;
            if (tag != "opposition" || !aflPlayer.canSpawnThisTime)
            {
                return;
            }

            if (aflPlayer.isFirstDecisionAfterMark && gameManager.gameState == GameManager.GameState.MarkTaken)
            {
                aflPlayer.isFirstDecisionAfterMark = false;
                Vector3 holderPosition = GameObject.Find(ballState.playerWithBallName).transform.position;
                float leadDistance = gameManager.defenderChoice == GameManager.LeadChoice.Long ? longLead : (gameManager.defenderChoice == GameManager.LeadChoice.Medium ? mediumLead : shortLead);
                float room = Vector3.Distance(holderPosition, transform.position) - nearestToHolder;
                leadTarget = transform.position + (holderPosition - transform.position).normalized * Mathf.Min(leadDistance, room);
                isLeading = room > 0f;
            }

            // The lead ends at its end point, or once the ball is kicked.
            if (isLeading && (ballState.inAir || Vector3.Distance(transform.position, leadTarget) < 1f))
            {
                isLeading = false;
            }

            if (isLeading)
            {
                aflPlayer.desiredDirections.Add(new WeightedDirection(leadTarget - transform.position, 2f, DecisionType.Run, leadTarget, AnimationDecision.None, "Leading with the forward"));
            }
        }
    }
}
