// Stand-in for the Unity engine: rotations as the engine has them (Euler angles in degrees,
// applied z, then x, then y), handing the work on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Quaternion
    {
        readonly float x;
        readonly float y;
        readonly float z;
        readonly float w;

        internal Quaternion(Numerics.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        Numerics.Quaternion numerics => new Numerics.Quaternion(x, y, z, w);

        internal static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>The Euler angles, each in 0 to 360, that Euler turns back into this rotation.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * Vector3.forward;
                Vector3 right = this * Vector3.right;
                float pitch = MathF.Asin(Math.Clamp(-forward.y, -1f, 1f));
                float yaw, roll;
                if (MathF.Abs(forward.y) < 0.9999f)
                {
                    yaw = MathF.Atan2(forward.x, forward.z);
                    roll = MathF.Atan2(right.y, (this * Vector3.up).y);
                }
                else
                {
                    // Looking straight up or down: the roll is folded into the yaw.
                    yaw = MathF.Atan2(-right.z, right.x);
                    roll = 0f;
                }
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        static float Degrees(float radians)
        {
            float degrees = radians * Mathf.Rad2Deg % 360f;
            return degrees < 0f ? degrees + 360f : degrees;
        }

        /// <summary>The rotation whose forward is the given direction and whose up is nearest world up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.sqrMagnitude < 1e-12f)
            {
                return identity;
            }
            Vector3 f = forward.normalized;
            Vector3 right = Vector3.Cross(Vector3.up, f);
            right = right.sqrMagnitude < 1e-12f ? Vector3.right : right.normalized;
            Vector3 up = Vector3.Cross(f, right);
            Numerics.Matrix4x4 basis = new Numerics.Matrix4x4(
                right.x, right.y, right.z, 0f,
                up.x, up.y, up.z, 0f,
                f.x, f.y, f.z, 0f,
                0f, 0f, 0f, 1f);
            return new Quaternion(Numerics.Quaternion.Normalize(Numerics.Quaternion.CreateFromRotationMatrix(basis)));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(Numerics.Quaternion.Lerp(a.numerics, b.numerics, Mathf.Clamp01(t)));

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(Numerics.Quaternion.Slerp(a.numerics, b.numerics, Mathf.Clamp01(t)));

        /// <summary>Turns from toward to by at most maxDegreesDelta degrees.</summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = MathF.Min(MathF.Abs(Numerics.Quaternion.Dot(from.numerics, to.numerics)), 1f);
            float angle = MathF.Acos(dot) * 2f * Mathf.Rad2Deg;
            if (angle < 1e-3f)
            {
                return to;
            }
            return new Quaternion(Numerics.Quaternion.Slerp(from.numerics, to.numerics, MathF.Min(1f, maxDegreesDelta / angle)));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(Numerics.Quaternion.Inverse(q.numerics));

        /// <summary>Applies b, then a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.numerics * b.numerics);

        // Written out as the rotation matrix, so that a zero vector stays exactly zero.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float xx = q.x * q.x * 2f, yy = q.y * q.y * 2f, zz = q.z * q.z * 2f;
            float xy = q.x * q.y * 2f, xz = q.x * q.z * 2f, yz = q.y * q.z * 2f;
            float wx = q.w * q.x * 2f, wy = q.w * q.y * 2f, wz = q.w * q.z * 2f;
            return new Vector3(
                (1f - yy - zz) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - xx - zz) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - xx - yy) * v.z);
        }
    }
}
