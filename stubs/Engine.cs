// Stand-in for the Unity engine's player loop: loads an empty scene, runs frames, releases keys,
// clicks objects and calls the scripts' messages (Start, Update, LateUpdate, OnMouseDown) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static int frame;
        static List<(IEnumerator routine, int frame, float time)> waiting = new List<(IEnumerator, int, float)>();

        // Loads a new, empty scene: every object is destroyed, and its scripts get OnDestroy.
        public static void LoadScene()
        {
            foreach (var gameObject in GameObject.all)
            {
                gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => Send(script, "OnDestroy"));
                gameObject.destroyed = true;
                gameObject.components.ForEach(component => component.destroyed = true);
            }
            GameObject.all.Clear();
            waiting.Clear();
        }

        // One frame, in which the keys given are released.
        public static void Frame(params KeyCode[] released)
        {
            frame++;
            Time.time += Time.deltaTime;
            Input.released = released;
            foreach (var script in Scripts().Where(script => !script.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in Scripts())
                Send(script, "Update");
            // Coroutines and Invokes that are due.
            var steps = waiting;
            waiting = new List<(IEnumerator, int, float)>();
            foreach (var step in steps)
            {
                if (frame > step.frame && Time.time >= step.time)
                    Call(() => Resume(step.routine));
                else
                    waiting.Add(step);
            }
            foreach (var script in Scripts())
                Send(script, "LateUpdate");
            Input.released = new KeyCode[0];
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
                Frame();
        }

        // A frame in which the object is clicked: its scripts get OnMouseDown before Update.
        public static void Click(GameObject target)
        {
            if (target.activeInHierarchy)
                foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
                    Send(script, "OnMouseDown");
            Frame();
        }

        // Calls into the scripts as the engine does, for a UI button too: an exception is
        // logged in one line and play goes on.
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException)
                    e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }

        static List<MonoBehaviour> Scripts() =>
            Object.ActiveComponents().OfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        // Runs the routine up to its next yield: null waits a frame, WaitForSeconds that long.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, frame, routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f));
        }

        // Calls the message, private too or declared in a base class, if the script has it.
        internal static void Send(MonoBehaviour script, string message)
        {
            for (var type = script.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    Call(() => method.Invoke(script, null));
                    return;
                }
            }
        }
    }
}
