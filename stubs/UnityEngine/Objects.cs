// Stand-in for the Unity engine (UnityEngine): its objects and components, with only the members
// that the game's scripts call and that the host needs to build a scene. Not the engine itself.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a name, a tag, an active flag and its components, a Transform first.
    /// </summary>
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on each script of the object, passing
        /// the value when the method takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Call(methodName, value);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; }
    }

    public class MonoBehaviour : Component
    {
        internal bool isStarted;

        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.StartCoroutine(routine);
        }

        internal void Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>
    /// One screen unit is one world unit, so a screen point is its own world point.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main => EngineLoop.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// Its bounds are centred on the object's position, with the object's scale as their size.
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>
    /// A Dynamic body falls under gravity and moves by its velocity each frame; contacts are not
    /// simulated, the host reports them.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public RigidbodyType2D bodyType { get; set; }

        /// <summary>
        /// A force acts for one physics step of 0.02 s.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * (0.02f / mass);
        }

        internal void Simulate(float deltaTime)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            velocity = velocity + new Vector2(0, -9.81f) * deltaTime;
            transform.position = transform.position + new Vector3(velocity.x, velocity.y, 0) * deltaTime;
        }
    }

    public class AudioClip
    {
        public string name;

        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// The speaker: each sound is printed on standard output as "sfx NAME VOLUME".
    /// </summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            System.Console.WriteLine("sfx " + clip.name + " " + volumeScale.ToString(CultureInfo.InvariantCulture));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Component
    {
        public float fillAmount { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Records the scene asked for; the host ends when one is asked for.
    /// </summary>
    public static class SceneManager
    {
        public static string requestedScene { get; internal set; }

        public static void LoadScene(string sceneName)
        {
            requestedScene = sceneName;
        }
    }
}
