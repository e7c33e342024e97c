// Stand-in of the Unity engine: the built-in components, input, time and scenes that the game's
// scripts use. Nothing is drawn; colliders are boxes of their size around their object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public enum SpriteMaskInteraction
    {
        None,
    }

    public class SpriteRenderer : Component
    {
        public SpriteMaskInteraction maskInteraction;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public float gravityScale = 1;
        internal Vector2 force;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public enum KeyCode
    {
        None,
        Return,
        Space,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        A,
        D,
        S,
        J,
        K,
        L,
    }

    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => _held.Contains(key);

        /// <summary>
        /// True only in the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        internal static void Next(KeyCode[] keys)
        {
            _down = new HashSet<KeyCode>(keys.Where(key => !_held.Contains(key)));
            _held = new HashSet<KeyCode>(keys);
        }
    }

    public static class Time
    {
        /// <summary>
        /// One fixed frame step.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float smoothDeltaTime => deltaTime;
        public static float time => PlayerLoop.Engine.frame * deltaTime;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>
    /// Counts frame time, as WaitForSecondsRealtime does.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Host: the builder of each build index's scene.
        /// </summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int? pending;

        /// <summary>
        /// Replaces every object at the end of the frame, or at the start of the next one when
        /// asked for between frames.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }
    }
}
