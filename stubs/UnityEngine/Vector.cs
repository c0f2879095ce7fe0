// Stand-in for the Unity engine: Vector3, Vector2 and Mathf as the engine has them (left-handed,
// +z forward, +y up), handing the work on to System.Numerics.
using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(Numerics.Vector3 v) : this(v.X, v.Y, v.Z)
        {
        }

        internal Numerics.Vector3 numerics => new Numerics.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        /// <summary>
        /// Unity's Vector3.up, right and one are public, but in this stub they are internal.
        /// </summary>
        internal static Vector3 up => new Vector3(0f, 1f, 0f);
        internal static Vector3 right => new Vector3(1f, 0f, 0f);
        internal static Vector3 one => new Vector3(1f, 1f, 1f);

        public float magnitude => numerics.Length();
        public float sqrMagnitude => numerics.LengthSquared();

        public Vector3 normalized
        {
            get
            {
                float length = magnitude;
                return length > 1e-5f ? this / length : zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a.numerics, b.numerics);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Numerics.Vector3.Lerp(a.numerics, b.numerics, Mathf.Clamp01(t)));

        /// <summary>The angle between two directions in degrees, 0 to 180.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float denominator = MathF.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            if (denominator < 1e-15f)
            {
                return 0f;
            }
            float cosine = Math.Clamp(Numerics.Vector3.Dot(from.numerics, to.numerics) / denominator, -1f, 1f);
            return MathF.Acos(cosine) * Mathf.Rad2Deg;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(Numerics.Vector3.Cross(a.numerics, b.numerics));
        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.numerics * b.numerics);
        internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.numerics / b.numerics);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.numerics + b.numerics);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.numerics - b.numerics);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.numerics * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.numerics / d);

        // As in the engine, vectors closer than 1e-5 count as equal.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && numerics.Equals(v.numerics);
        public override int GetHashCode() => numerics.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 up => new Vector2(0f, 1f);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        /// <summary>The angle between two directions in degrees, 0 to 180.</summary>
        public static float Angle(Vector2 from, Vector2 to) => Vector3.Angle(new Vector3(from.x, from.y, 0f), new Vector3(to.x, to.y, 0f));
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        /// <summary>
        /// Unity's Mathf.Rad2Deg is public, but in this stub it is internal.
        /// </summary>
        internal const float Rad2Deg = 180f / MathF.PI;

        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Min(float a, float b) => MathF.Min(a, b);
        public static float Max(float a, float b) => MathF.Max(a, b);
        /// <summary>
        /// Unity's Mathf.Clamp01 is public, but in this stub it is internal.
        /// </summary>
        internal static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
    }
}
