// Stand-in for the Unity engine's player loop: the frame that the example runs, with Awake, Start,
// Update, Invoke, coroutines and OnGUI, and the reset of the engine's state for a new run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Every object of the scene, clones included, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> gameObjects = new List<GameObject>();

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The frame being run, or the next one between frames, and its time in seconds.
        static int frame;
        internal static double time;
        static bool atEndOfFrame;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        class Routine
        {
            public IEnumerator steps;
            public int wakeFrame;
            public double wakeTime;
            public bool endOfFrame;
        }

        /// <summary>
        /// Starts a new run: no objects, time 0, the data folder made, PlayerPrefs read back, the
        /// services signed out and the stand-ins' answers back to their defaults.
        /// </summary>
        public static void Reset()
        {
            gameObjects.Clear();
            behaviours.Clear();
            invocations.Clear();
            routines.Clear();
            frame = 0;
            time = 0;
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Load();
            GUI.lastText = null;
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Reset();
            UnityEngine.Purchasing.UnityPurchasing.paysForTest = false;
            MobileNativeRateUs.answer = MNDialogResult.REMIND;
        }

        /// <summary>
        /// Ends the run as the engine does on quit: PlayerPrefs are written to their file.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        public static void Frame()
        {
            for (int i = 0; i < behaviours.Count; i++)
                Awake(behaviours[i]);
            // A behaviour made by a Start is awoken before its own Start.
            for (int i = 0; i < behaviours.Count; i++)
            {
                if (!behaviours[i].started)
                {
                    Awake(behaviours[i]);
                    behaviours[i].started = true;
                    Call(behaviours[i], "Start");
                }
            }
            // Behaviours made during this pass get their first Update next frame.
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                if (behaviours[i].gameObject.activeInHierarchy)
                    Call(behaviours[i], "Update");
            }
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (time >= invocation.due - 1e-9)
                {
                    invocations.Remove(invocation);
                    Call(invocation.owner, invocation.method);
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.endOfFrame && routine.wakeFrame <= frame && time >= routine.wakeTime - 1e-9)
                    Step(routine);
            }
            for (int i = 0; i < behaviours.Count; i++)
            {
                if (behaviours[i].gameObject.activeInHierarchy)
                    Call(behaviours[i], "OnGUI");
            }
            atEndOfFrame = true;
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.endOfFrame && routine.wakeFrame <= frame)
                    Step(routine);
            }
            atEndOfFrame = false;
            frame++;
            time = frame * (double)Time.deltaTime;
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void Join(MonoBehaviour behaviour)
        {
            behaviour.awoken = behaviour.started = false;
            behaviours.Add(behaviour);
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = time + delay });
        }

        /// <summary>
        /// Runs the coroutine up to its first yield at once, as the engine does.
        /// </summary>
        internal static void Run(IEnumerator steps)
        {
            Step(new Routine { steps = steps });
        }

        static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            routines.Remove(routine);
            if (!more)
                return;
            object wait = routine.steps.Current;
            routine.endOfFrame = wait is WaitForEndOfFrame;
            routine.wakeFrame = routine.endOfFrame && !atEndOfFrame ? frame : frame + 1;
            routine.wakeTime = wait is WaitForSeconds seconds ? time + seconds.seconds : 0;
            routines.Add(routine);
        }

        static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
                return;
            try
            {
                if (method.Invoke(behaviour, null) is IEnumerator steps)
                    Run(steps);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        /// <summary>
        /// A script's exception is logged and the loop goes on, as in the engine.
        /// </summary>
        static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}
