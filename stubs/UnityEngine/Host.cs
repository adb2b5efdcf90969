// A stand-in for the Unity engine: the frame in the engine's order, plain 2D physics, coroutines
// and scene loading, run one frame at a time by the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        static double clock;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double start, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double, double)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>One frame of dt seconds; dt is the fixed step too.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = Time.smoothDeltaTime = dt;
            clock += dt;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (!behaviour.awoken)
                    behaviour.Wake();
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            // FixedUpdate runs exactly once per frame with the frame's dt here, while Unity runs
            // it zero or more times per frame at its own fixed step.
            SendAll("FixedUpdate");
            Physics(dt);
            SendAll("Update");
            foreach (var r in routines.ToArray())
                if (clock > r.start && clock + 1e-4 >= r.wake)
                {
                    routines.Remove(r);
                    if (r.owner.gameObject.activeInHierarchy)
                        Resume(r.owner, r.routine);
                }
            SendAll("LateUpdate");
            Object.DestroyDoomed();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, clock, clock + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static IEnumerable<T> Live<T>() where T : Component =>
            GameObject.all.ToArray().SelectMany(g => g.components.OfType<T>().ToArray())
                .Where(c => c.gameObject.activeInHierarchy && (c as Behaviour)?.enabled != false);

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                behaviour.Send(message);
        }

        static void Physics(float dt)
        {
            foreach (SpringJoint2D joint in Live<SpringJoint2D>())
            {
                Rigidbody2D body = joint.GetComponent<Rigidbody2D>();
                Vector2 from = joint.transform.TransformPoint(joint.anchor);
                Vector2 to = joint.connectedBody.transform.TransformPoint(joint.connectedAnchor);
                float length = Vector2.Distance(from, to), omega = 2 * (float)Math.PI * joint.frequency;
                // The spring here pulls only when stretched past distance and has no damping;
                // Unity's spring joint also pushes back when compressed and damps.
                if (length > joint.distance)
                    body.AddForce((to - from) * ((length - joint.distance) / length * body.mass * omega * omega));
            }
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                // No gravity is applied here, while Unity applies gravity to a dynamic Rigidbody2D
                // by default.
                if (body.simulated && !body.isKinematic && body.constraints != RigidbodyConstraints2D.FreezeAll)
                {
                    body.velocity += body.force / body.mass * dt;
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
                body.force = Vector2.zero;
            }

            List<Collider2D> colliders = Live<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Overlapping circles only get messages here and are never pushed apart, and
                    // no OnCollisionExit2D is sent; Unity's physics separates colliding bodies and
                    // sends exit messages.
                    if ((Moves(a) || Moves(b)) && a.isActiveAndEnabled && b.isActiveAndEnabled
                        && Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        string message = touching.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        now.Add((a, b));
                        Tell(a.gameObject, message, b.gameObject);
                        Tell(b.gameObject, message, a.gameObject);
                    }
                }
            touching = now;
        }

        static bool Moves(Collider2D collider) => collider.GetComponent<Rigidbody2D>() is Rigidbody2D body && body.simulated;

        static void Tell(GameObject receiver, string message, GameObject other)
        {
            foreach (MonoBehaviour behaviour in receiver.components.OfType<MonoBehaviour>().ToArray())
                behaviour.Send(message, new Collision2D { gameObject = other });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene now loaded, for the host's part to read.</summary>
        public static string activeScene { get; private set; }

        /// <summary>Unloads every object of the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            activeScene = sceneName;
            foreach (GameObject obj in GameObject.all.ToArray())
                obj.Kill();
        }
    }
}
