using UnityEngine;
using Assets.Scripts.General;
using DecisionType = Assets.Scripts.General.EnumClass.DecisionType;
using AnimationDecision = Assets.Scripts.General.EnumClass.AnimationDecision;

/// <summary>
/// One candidate action offered during a player's decision tick. The fields are readonly, so a
/// candidate is fixed once built. AflPlayer picks the candidate with the highest weight and copies
/// its decision type, direction, target, animation choice and reason.
/// </summary>
public class WeightedDirection
{
    public readonly Vector3 direction;
    public readonly float weight;
    public readonly DecisionType decisionType;
    public readonly Vector3 nextTarget;
    public readonly AnimationDecision animationDecision;
    public readonly string reasonDescription;

    public WeightedDirection(Vector3 Direction, float Weight, DecisionType DecisionType, Vector3 NextTarget, AnimationDecision AnimationDecision, string ReasonDescription)
    {
        direction = Direction;
        weight = Weight;
        decisionType = DecisionType;
        nextTarget = NextTarget;
        animationDecision = AnimationDecision;
        reasonDescription = ReasonDescription;
    }
}
