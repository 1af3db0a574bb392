// Stand-in for the Unity engine: the frame loop and the messages it sends (Awake, Start, updates ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Host-only: plays the Unity player's part. Frame() runs one frame.
    /// </summary>
    public static class Player
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static int building;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static int frameCount { get; private set; }

        public static void Frame()
        {
            frameCount++;
            foreach (Behaviour behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // FixedUpdate is sent exactly once per frame in this stub, unlike Unity, which runs it
            // zero or more times per frame to keep pace with the fixed timestep.
            SendAll("FixedUpdate");
            SendAll("Update");
            foreach (AsyncOperation operation in operations.ToArray())
            {
                operation.Step();
            }
            operations.RemoveAll(o => o.isDone);
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.startFrame != frameCount && Time.time >= coroutine.resumeTime && coroutine.owner.isActiveAndEnabled)
                {
                    coroutine.Step();
                }
            }
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (invoke.owner && Time.time >= invoke.time && invokes.Remove(invoke))
                {
                    Send(invoke.owner, invoke.method);
                }
            }
            SendAll("LateUpdate");
            foreach (Object obj in pendingDestroys.ToArray())
            {
                obj.DestroyNow();
            }
            pendingDestroys.Clear();
            Time.time += Time.deltaTime;
        }

        public static void Pause(bool pauseStatus)
        {
            SendAll("OnApplicationPause", pauseStatus);
        }

        public static void Quit()
        {
            SendAll("OnApplicationQuit");
        }

        private static Behaviour[] Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        private static void SendAll(string message, params object[] args)
        {
            foreach (Behaviour behaviour in Behaviours())
            {
                if (behaviour.isActiveAndEnabled && (behaviour.started || !message.EndsWith("Update")))
                {
                    Send(behaviour, message, args);
                }
            }
        }

        /// <summary>
        /// Calls the message by name, private ones and those of base classes too, as Unity does.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour))
            {
                return;
            }
            MethodInfo method;
            if (!methods.TryGetValue((target.GetType(), message), out method))
            {
                Type[] types = args.Select(a => a.GetType()).ToArray();
                for (Type type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                }
                methods[(target.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime always equals fixedDeltaTime here, so every frame moves Time.time on by 0.02
        /// seconds; in Unity, outside FixedUpdate, it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime
        {
            get { return fixedDeltaTime; }
        }
        public static float fixedDeltaTime = 0.02f;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly int startFrame = Player.frameCount;
        internal float resumeTime;
        private readonly IEnumerator routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                Player.coroutines.Remove(this);
                return;
            }
            // Only WaitForSeconds delays the routine here; any other yielded value, a nested
            // coroutine or WaitForEndOfFrame included, resumes it the next frame, unlike Unity,
            // which waits on those.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeTime = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A scene load: progress rises by a quarter each frame; the scene is swapped when it reaches 0.9.
    /// </summary>
    public class AsyncOperation
    {
        private readonly string sceneName;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
        }

        internal void Step()
        {
            progress += 0.25f;
            if (progress >= 0.9f)
            {
                SceneManagement.SceneManager.LoadScene(sceneName);
                progress = 1;
                isDone = true;
            }
        }
    }
}
