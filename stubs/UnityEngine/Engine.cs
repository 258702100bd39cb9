// Stand-in for the Unity engine: the frame loop that the host drives, Time, Input, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Stand-in only: the host's calls into the frame loop (see README.md).
    public static class Engine
    {
        internal class Job
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal string method;
            internal float at, rate;
            internal int from;
        }

        internal static List<Object> destroying = new List<Object>();
        static List<Job> jobs = new List<Job>();

        // False once Application.Quit has ended the player loop.
        public static bool Running { get; internal set; } = true;

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && Running; i++)
            {
                Frame();
            }
        }

        // One frame: Start, one physics step (FixedUpdate, bodies, triggers), Update, coroutines and Invoke timers,
        // then deferred destroys and scene loads.
        public static void Frame()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b.Live && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            Call("FixedUpdate");
            // Runs exactly one physics step every frame, where Unity may run none or several
            // FixedUpdate steps in a frame, depending on the time that passed.
            Physics2D.Step();
            Call("Update");
            foreach (Job job in jobs.ToList())
            {
                if (job.owner == null)
                {
                    jobs.Remove(job);
                }
                else if (Time.frameCount >= job.from && Time.time >= job.at && !Run(job))
                {
                    jobs.Remove(job);
                }
            }
            Input.Clear();
            foreach (Object o in destroying.ToList())
            {
                Kill(o);
            }
            destroying.Clear();
            SceneManager.LoadPending();
            Time.frameCount++;
        }

        // Draws the gizmos of the scene's behaviours, as the editor does.
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Gizmos.color = Color.white;
                b.Send("OnDrawGizmos");
            }
        }

        // Destroys everything at once and starts over at frame 0.
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToList())
            {
                Kill(g);
            }
            destroying.Clear();
            jobs.Clear();
            Physics2D.touching.Clear();
            Gizmos.drawn.Clear();
            Input.Clear();
            Input.axes.Clear();
            SceneManager.Reset();
            Time.frameCount = 0;
            Running = true;
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b.Live && b.started)
                {
                    b.Send(message);
                }
            }
        }

        internal static void Schedule(Job job)
        {
            if (job.routine == null || Step(job))
            {
                jobs.Add(job);
            }
        }

        // Runs a job that is due; false once it is done.
        static bool Run(Job job)
        {
            if (job.routine != null)
            {
                return Step(job);
            }
            job.owner.Send(job.method);
            job.at += job.rate;
            return job.rate > 0;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time.
        static bool Step(Job job)
        {
            if (!job.routine.MoveNext())
            {
                return false;
            }
            job.from = Time.frameCount + 1;
            job.at = Time.time + (job.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        /// <summary>
        /// Removes the object without sending OnDestroy or OnDisable to its components, which Unity
        /// does. Children go first, and a GameObject also leaves GameObject.all.
        /// </summary>
        internal static void Kill(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    Kill(child.gameObject);
                }
                g.components.ForEach(c => c.destroyed = true);
                g.transform.Attach(null);
                GameObject.all.Remove(g);
            }
            else
            {
                ((Component)o).go.components.Remove((Component)o);
            }
            o.destroyed = true;
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Always the fixed step here, where Unity gives the time the last frame took. So Time.time
        /// grows by exactly 0.02 each frame: 50 frames make 1 second.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static int frameCount;
        public static float time => frameCount * fixedDeltaTime;
    }

    public enum KeyCode { E, Alpha1, Alpha2 }

    public static class Input
    {
        static HashSet<string> downs = new HashSet<string>(), ups = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis that was never set gives 0 here, where Unity throws for an axis that is not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => downs.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => ups.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => downs.Contains(key.ToString());

        // Stand-in only: the host presses or releases a KeyCode or a button name for the next frame, and sets axes.
        public static void Press(object keyOrButton) => downs.Add(keyOrButton.ToString());
        public static void Release(object keyOrButton) => ups.Add(keyOrButton.ToString());
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void Clear()
        {
            downs.Clear();
            ups.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Running = false;
    }
}
