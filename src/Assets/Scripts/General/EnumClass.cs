/*
 * Gathers the game's animation and decision enumerations as nested types in one static class: the
 * top-level animations to play, a sub-animation enum for each of moving, marking, bumping,
 * kicking, idling and celebrating, the kinds of decision and animation decision, and the goal
 * umpire's signals; nothing here holds state or logic.
 */
using UnityEngine;

namespace Assets.Scripts.General
{
    public static class EnumClass
    {
        /// <summary>
        /// None of these enums set explicit values, so each member's integer is its position from
        /// zero, e.g. Idle is 0 and Celebration is 6; inserting or reordering members shifts the
        /// integers of every member after the change.
        /// </summary>
        public enum AnimToPlay
        {
            Idle,
            Moving,
            Marking,
            Bumped,
            Spoiling,
            Kicking,
            Celebration
        };

        public enum AnimationDecision
        {
            None,
            RunAroundOpponent,
            JumpMarkHigh,
            JumpMarkStraight,
            MarkStretch,
            MarkLow,
            JumpSpoilHigh,
            JumpSpoilStraight,
            IdleAfterKick,
            IdleForContest,
            IdleWatching
        };

        public enum DecisionType
        {
            Jump,
            Run,
            Idle,
            Kick,
            Walk,
            Bump
        };

        public enum GoalUmpireSignal
        {
            Goal,
            Behind,
            OutOfBounds
        };

        public enum SubAnimToPlayMoving
        {
            Running,
            Walking,
            RunningBackwards
        };

        public enum SubAnimToPlayMarking
        {
            High,
            Straight,
            Normal,
            Low,
            RunningMark
        };

        public enum SubAnimToPlayBumping
        {
            HalfBumped,
            BumpedForward,
            BumpedBack,
            BumpedLeft,
            BumpedRight
        };

        public enum SubAnimToPlayKicking
        {
            SetPass,
            SetGoal,
            RunningPass,
            RunningGoal
        };

        public enum SubAnimToPlayIdle
        {
            NormalIdle,
            IdleWaitingForContest,
            Idle2,
            Idle3,
            Idle4,
            Idle5,
            StillIdle
        };

        public enum SubAnimToPlayCelebration
        {
            Happy,
            VeryHappy,
            VeryVeryHappy,
            Upset,
            VeryUpset,
            VeryVeryUpset
        };
    }
}
