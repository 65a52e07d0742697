// Stand-in for the Unity engine's player loop: the stand-in's own entry point, through which the
// host loads a scene's scripts, presses input and runs frames. Not part of Unity's API.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(IEnumerator routine, double resumeAt, int frame)> coroutines = new List<(IEnumerator, double, int)>();
        private static double time;
        private static int frameCount;

        /// <summary>
        /// Empties the scene, as loading another one does; saved prefs stay.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            Tween.active.Clear();
            time = 0;
            frameCount = 0;
            SceneManager.requestedScene = null;
            Input.isMouseDown = false;
            Input.keyDown = KeyCode.None;
        }

        /// <summary>
        /// Awake on every script, then Start on the scripts of active objects.
        /// </summary>
        public static void Begin()
        {
            foreach (MonoBehaviour script in Scripts())
            {
                script.Call("Awake", null);
            }
            StartPending();
        }

        public static void Tap(Vector3 screenPoint)
        {
            Input.isMouseDown = true;
            Input.mousePosition = screenPoint;
        }

        public static void Press(KeyCode key)
        {
            Input.keyDown = key;
        }

        /// <summary>
        /// One frame: physics, Start where due, Update, coroutines, tweens; then the input of the
        /// frame is let go.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frameCount++;

            foreach (GameObject obj in objects.Where(o => o.activeSelf).ToList())
            {
                obj.GetComponent<Rigidbody2D>()?.Simulate(deltaTime);
            }
            StartPending();
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.isStarted && script.gameObject.activeSelf)
                {
                    script.Call("Update", null);
                }
            }

            var due = coroutines.Where(c => c.frame < frameCount && time >= c.resumeAt - 1e-6).ToList();
            coroutines.RemoveAll(c => due.Contains(c));
            foreach (var coroutine in due)
            {
                StartCoroutine(coroutine.routine);
            }

            Tween.StepAll(deltaTime);
            Input.isMouseDown = false;
            Input.keyDown = KeyCode.None;
        }

        /// <summary>
        /// Runs the routine up to its next yield; WaitForSeconds resumes it once that time has
        /// passed, anything else on the next frame.
        /// </summary>
        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                coroutines.Add((routine, time + wait, frameCount));
            }
        }

        private static List<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.isStarted && script.gameObject.activeSelf)
                {
                    script.isStarted = true;
                    script.Call("Start", null);
                }
            }
        }
    }
}
