/*
 * Changes this player's right arm during the Animator's IK pass: with ikActive it sets a fixed
 * raised rotation, otherwise it zeroes the right-hand IK and look-at weights. The arm is found
 * three parents above the AflPlayer's rightHand, so it depends on that bone hierarchy.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Animation_Contest : MonoBehaviour
{

    protected Animator animator;
    public bool ikActive;

    private AflPlayer myAflPlayer;

    public Transform lookObj;
    private Transform rightArm;

    public float xAngle;
    // Use this for initialization
    void Start()
    {
        myAflPlayer = GetComponent<AflPlayer>();
        animator = GetComponent<Animator>();
        rightArm = myAflPlayer.rightHand.transform.parent.parent.parent;

    }

    /// <summary>
    /// Unity calls this during the Animator's IK pass, which only happens when IK Pass is enabled
    /// on the layer.
    /// </summary>
    void OnAnimatorIK()
    {
        if (animator)
        {
            if (ikActive)
            {
                rightArm.localRotation = Quaternion.Euler(110, 11, 0);

            }
            else
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                animator.SetLookAtWeight(0);
            }
        }
    }
}
