// Stand-in of the Unity engine: its loop, run by the host one frame at a time. No physics solver:
// bodies move by their velocity, and colliders only report when they begin and end to overlap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.PlayerLoop
{
    /// <summary>
    /// Host: one Frame call a frame, with the keys held in that frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, int resumeFrame)> _coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        public static int frame { get; private set; }

        public static void Frame(params KeyCode[] keys)
        {
            LoadScene();
            frame++;
            Input.Next(keys);
            Awake(Live<MonoBehaviour>());
            // Start goes to every live behaviour not yet started, enabled or not, unlike Unity,
            // which starts a behaviour only once it is enabled.
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            Physics();
            Contacts();
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.started && b.enabled))
                Send(behaviour, "Update");

            foreach (var coroutine in _coroutines.ToList())
            {
                if (coroutine.owner && frame < coroutine.resumeFrame)
                    continue;
                _coroutines.Remove(coroutine);
                if (coroutine.owner)
                    Resume(coroutine.owner, coroutine.routine);
            }

            foreach (var obj in destroys)
            {
                obj.destroyed = true;
                if (obj is Component component)
                    component.gameObject.components.Remove(component);
            }
            destroys.Clear();
            LoadScene();
        }

        internal static void Awake(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (var behaviour in behaviours.Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void Send(Component target, string method, params object[] args)
        {
            var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null && found.GetParameters().Length == args.Length)
                found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Runs to the next yield, at a start or a resume; null waits one frame, a WaitForSeconds
        /// its time in frames.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext())
                return;
            var frames = routine.Current is WaitForSeconds wait ? (int)MathF.Ceiling(wait.seconds / Time.deltaTime - 0.001f) : 1;
            _coroutines.Add((owner, routine, frame + Math.Max(frames, 1)));
        }

        private static List<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        private static void Physics()
        {
            foreach (var body in Live<Rigidbody2D>())
            {
                if (body.simulated)
                {
                    body.velocity += (new Vector2(0, -9.81f * body.gravityScale) + body.force) * Time.deltaTime;
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                }
                body.force = new Vector2();
            }
        }

        private static void Contacts()
        {
            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
                        touching.Add((colliders[i], colliders[j]));

            foreach (var (a, b) in touching.Except(_contacts))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a.gameObject, "OnTriggerEnter2D", b);
                    Tell(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Tell(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Tell(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }

            // Only pairs with a trigger report their end: a solid pair that stops overlapping
            // sends no OnCollisionExit2D, unlike Unity, which sends it.
            foreach (var (a, b) in _contacts.Except(touching).Where(pair => pair.Item1.isTrigger || pair.Item2.isTrigger))
            {
                Tell(a.gameObject, "OnTriggerExit2D", b);
                Tell(b.gameObject, "OnTriggerExit2D", a);
            }
            _contacts = touching;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 distance = a.transform.position - b.transform.position;
            // Every collider is tested as an axis-aligned box of its size centred on its object,
            // whatever its shape or rotation, unlike Unity, which uses the collider's real shape.
            return Math.Abs(distance.x) * 2 < a.size.x + b.size.x && Math.Abs(distance.y) * 2 < a.size.y + b.size.y;
        }

        private static void Tell(GameObject target, string method, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, method, argument);
        }

        private static void LoadScene()
        {
            if (SceneManager.pending is not int index)
                return;
            SceneManager.pending = null;
            foreach (var obj in objects)
                obj.destroyed = true;
            objects.Clear();
            destroys.Clear();
            _coroutines.Clear();
            _contacts.Clear();
            SceneManager.scenes[index]();
        }
    }
}
