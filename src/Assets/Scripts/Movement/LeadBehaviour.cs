using UnityEngine;
using DecisionType = Assets.Scripts.General.EnumClass.DecisionType;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;

namespace Assets.Scripts.Movement
{
    /// <summary>
    /// A forward runs the path dragged for him in the decision phase, point by point, until the
    /// ball is kicked (AflPlayer.doSlowUpdates drops the path once the ball is in the air).
    /// </summary>
    public class LeadBehaviour : MonoBehaviour
    {
        // A point counts as reached this close, and the lead goes on to the next one.
        public float pointReachedDistance = 1.5f;

        private AflPlayer aflPlayer;

        void Start()
        {
            aflPlayer = GetComponent<AflPlayer>();
        }

        void DoAIBehaviour()
        {
            while (aflPlayer.playerPath.Count > 0 && Vector3.Distance(transform.position, aflPlayer.playerPath[0]) < pointReachedDistance)
            {
                aflPlayer.playerPath.RemoveAt(0);
            }

            if (aflPlayer.playerPath.Count > 0)
            {
                Vector3 nextPoint = aflPlayer.playerPath[0];
                aflPlayer.desiredDirections.Add(new WeightedDirection(nextPoint - transform.position, 2f, DecisionType.Run, nextPoint, AnimationDecision.None, "Leading along the dragged path"));
            }
        }
    }
}
