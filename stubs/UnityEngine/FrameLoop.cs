// The stand-in's own frame loop, no Unity API: what the engine does each frame for one scene.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        /// <summary>One frame: Start once for each behaviour new to the active scene, then every Update, then the coroutines.</summary>
        public static void Step(GameObject root, float deltaTime)
        {
            Time.deltaTime = deltaTime;
            MonoBehaviour[] behaviours = root.transform.GetComponentsInChildren<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                var waiting = behaviour.coroutines.ToArray();
                behaviour.coroutines.Clear();
                foreach (var (routine, wait) in waiting)
                {
                    // Within a tenth of a millisecond a wait is over, so float steps that add up to it end it on time.
                    if (wait - deltaTime > 1e-4f) behaviour.coroutines.Add((routine, wait - deltaTime));
                    else behaviour.Resume(routine);
                }
            }
        }

        /// <summary>Frames of deltaTime for that many seconds.</summary>
        public static void Run(GameObject root, float seconds, float deltaTime = 1f / 60)
        {
            for (int frames = (int)Math.Round(seconds / deltaTime); frames > 0; frames--)
            {
                Step(root, deltaTime);
            }
        }

        /// <summary>Found by name as the engine does, private ones too, walking up the base types.</summary>
        private static void Call(MonoBehaviour behaviour, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
