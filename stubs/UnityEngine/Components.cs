// Stand-in for the Unity engine: the components the scripts use. What the engine would draw or
// animate is only stored here; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Reading this gives the stored material as it is, unlike Unity, which gives the renderer
        /// its own copy on first read.
        /// </summary>
        public Material material { get; set; } = new Material();
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public class Canvas : Behaviour
    {
    }

    public enum AvatarIKGoal
    {
        RightHand = 3
    }

    /// <summary>Keeps the parameters it is given; no animation is played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => parameters["IKPosition" + goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => parameters["IKRotation" + goal] = value;
        public void SetLookAtWeight(float weight) => parameters["LookAt"] = weight;
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, unlike Unity, which reports the current window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>A perspective camera with a vertical field of view of 60 degrees on the fixed screen.</summary>
    public class Camera : Behaviour
    {
        static readonly float halfHeight = MathF.Tan(30f * Mathf.Deg2Rad);
        static float halfWidth => halfHeight * Screen.width / Screen.height;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 direction = new Vector3((2f * position.x / Screen.width - 1f) * halfWidth, (2f * position.y / Screen.height - 1f) * halfHeight, 1f);
            return new Ray(transform.position, transform.rotation * direction);
        }

        /// <summary>Pixels from the bottom left, and the distance in front of the camera as z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / local.z / halfWidth + 1f) * Screen.width / 2f, (local.y / local.z / halfHeight + 1f) * Screen.height / 2f, local.z);
        }
    }

    /// <summary>Box and sphere colliders are both taken as boxes along the world axes.</summary>
    public abstract class Collider : Component
    {
        internal abstract Vector3 extents { get; }
        internal abstract Vector3 localCenter { get; }
        internal Vector3 worldCenter => transform.TransformPoint(localCenter);

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = worldCenter - other.worldCenter;
            Vector3 reach = extents + other.extents;
            return MathF.Abs(gap.x) <= reach.x && MathF.Abs(gap.y) <= reach.y && MathF.Abs(gap.z) <= reach.z;
        }

        static Vector3 Absolute(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));

        internal Vector3 scale => Absolute(transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 extents => Vector3.Scale(size, scale) / 2f;
        internal override Vector3 localCenter => center;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector3 extents => Vector3.one * radius * MathF.Max(scale.x, MathF.Max(scale.y, scale.z));
        internal override Vector3 localCenter => Vector3.zero;
    }
}
