// Stand-in for Unity's UI, events, scene management and event system modules (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.EventSystems), as far as the
// game's scripts use them. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        private float current;

        // Clamped, rounded when wholeNumbers, and the listeners hear only a real change.
        public float value
        {
            get { return current; }
            set
            {
                float next = Math.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    next = Mathf.Round(next);
                }
                if (next != current)
                {
                    current = next;
                    onValueChanged.Invoke(current);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return GameObject.roots.ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The stand-in's own, not Unity's: builds the named scene as Unity reads it from its scene
        /// file. The program that plays Unity's part hands it in.
        /// </summary>
        public static Action<string> buildScene;

        private static string activeScene = "";
        private static string loadingScene;

        // As in Unity, the scene loads at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            loadingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        // Every object of the scene before is disabled and dropped, then the new one is built.
        internal static void FinishLoading()
        {
            if (loadingScene == null)
            {
                return;
            }
            foreach (GameObject root in GameObject.roots.ToArray())
            {
                Object.Destroy(root);
            }
            activeScene = loadingScene;
            loadingScene = null;
            buildScene(activeScene);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; set; }

        private void OnEnable()
        {
            current = this;
        }
    }
}
