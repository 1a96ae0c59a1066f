// Stand-in for the Unity engine's player loop: the stand-in's own class, not a Unity name. It runs
// frames of 0.02 s (Awake, Start, FixedUpdate and Update on enabled scripts of active objects, then
// coroutines), and loads a scene at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        internal static string pendingScene;
        static int frame;

        public static string scene { get; private set; }
        public static GameObject[] ActiveObjects => objects.Where(o => o.activeInHierarchy).ToArray();
        public static MonoBehaviour[] ActiveScripts => ActiveObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToArray();

        public static void Run(float seconds)
        {
            for (long n = (long)Math.Round(seconds / 0.02); n > 0; n--)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            double step = 0.02 * Time.timeScale;
            Time.deltaTime = (float)step;
            now += step;
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!script || !go.activeInHierarchy)
                        continue;
                    Wake(script);
                    if (!script.enabled)
                        continue;
                    if (!script.started)
                    {
                        script.started = true;
                        Call(script, "Start");
                    }
                    // FixedUpdate runs exactly once per frame here, just before the same script's
                    // Update and with the same deltaTime. Unity runs it on its own fixed step,
                    // zero or more times per frame, for all scripts before any Update.
                    Call(script, "FixedUpdate");
                    Call(script, "Update");
                }
            foreach (Routine routine in routines.ToArray())
                if (routines.Contains(routine) && routine.frame <= frame && now >= routine.resumeAt - 1e-9)
                    Step(routine);
            EndOfFrame();
        }

        /// <summary>Loads the scene asked for during this frame, if any: every object goes, the scene's
        /// code makes the new ones, and the active ones wake.</summary>
        public static void EndOfFrame()
        {
            if (pendingScene == null)
                return;
            scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                Object.Destroy(go);
            routines.Clear();
            SceneManager.buildScenes[scene]();
            foreach (MonoBehaviour script in ActiveObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()))
                Wake(script);
        }

        /// <summary>What the editor's scene view does: OnDrawGizmos on every script.</summary>
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour script in ActiveScripts)
                Call(script, "OnDrawGizmos");
        }

        /// <summary>A fresh engine for a test: no objects, no coroutines, time and sound as at launch.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            pendingScene = scene = null;
            now = frame = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            AudioListener.pause = false;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            Routine routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            // Only a destroyed owner ends a coroutine here. Unity also stops a script's coroutines
            // when its GameObject is deactivated.
            if (!routine.owner || !routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            // Any yielded value other than WaitForSeconds waits one frame here. Unity runs a
            // yielded IEnumerator as a nested coroutine and waits for it to finish.
            routine.resumeAt = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routine.frame = frame + 1;
        }

        static void Wake(MonoBehaviour script)
        {
            if (script.awoken)
                return;
            script.awoken = true;
            Call(script, "Awake");
        }

        internal static object Call(object target, string methodName, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
                methods[(type, methodName)] = method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
