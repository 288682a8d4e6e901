// Stand-in for the Unity engine and its player, which can't run here. It holds only the members that
// src/ and the example host call, written from those calls: objects and components in one loaded
// scene, a frame loop with Start, Update and coroutines, input and time that the host sets, saved
// prefs in a text file, and UI that keeps its state but draws nothing. Nothing is rendered, there is
// no physics, and sounds are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies a GameObject with copies of its components into the loaded scene.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                Component clone = component.Copy(copy);
                copy.components.Add(clone);
                if (clone is Transform)
                {
                    copy.transform = (Transform)clone;
                    copy.transform.parent = null;
                }
            }
            return copy as T;
        }

        /// <summary>
        /// The object leaves the scene: no more Update, and its coroutines end.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.inScene = false;
                SceneManager.objects.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene;
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            inScene = true;
            SceneManager.objects.Add(this);
        }

        /// <summary>
        /// The object and all its parents are active.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform)
            {
                // A RectTransform takes the place of the plain Transform.
                components.Remove(transform);
                transform = component as Transform;
            }
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on every behaviour of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<Routine> routines = new List<Routine>();

        class Routine
        {
            public IEnumerator steps;
            public int frame;
            public double until;
        }

        /// <summary>
        /// Runs the coroutine at once up to its first yield; the frame loop resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine started = new Routine { steps = routine };
            routines.Add(started);
            Advance(started);
        }

        void Advance(Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.frame = Engine.frameCount;
            routine.until = wait == null ? 0 : Engine.clock + wait.seconds;
        }

        internal void ResumeCoroutines()
        {
            foreach (Routine routine in routines.ToList())
            {
                if (gameObject.inScene && routine.frame < Engine.frameCount && Engine.clock >= routine.until - 1e-6)
                {
                    Advance(routine);
                }
            }
        }

        /// <summary>
        /// Calls a method by name, private ones too, as Unity calls Start, Update and messages.
        /// An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal void Call(string methodName, params object[] values)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : values, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal override Component Copy(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy(owner);
            copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }
    }

    /// <summary>
    /// The player's frame loop, which the host drives.
    /// </summary>
    public static class Engine
    {
        internal static int frameCount;
        internal static double clock;

        /// <summary>
        /// One frame: time advances by the step times timeScale; Start runs once before the first
        /// Update of every enabled behaviour whose object is active; then Update; then the
        /// coroutines whose wait is over go on.
        /// </summary>
        public static void Step(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            List<MonoBehaviour> behaviours = SceneManager.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Runs(behaviour))
                {
                    behaviour.Call("Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.ResumeCoroutines();
            }
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy;
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// World position: a child follows its parent's position and rotation.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
        }

        /// <summary>
        /// Turns position and rotation by degrees about the axis through point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 forward = new Vector3(0, 0, 1);
        public static readonly Vector3 back = new Vector3(0, 0, -1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// The point at share t of the way from a to b, with t clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        internal static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            double half = degrees * Math.PI / 360;
            double length = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            float s = (float)(Math.Sin(half) / length);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        /// <summary>
        /// Turns z degrees about z, then x about x, then y about y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
        }

        internal Quaternion Inverse()
        {
            return new Quaternion(-x, -y, -z, w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Goes from 0 up to length and back down as t grows.
        /// </summary>
        public static float PingPong(float t, float length)
        {
            float phase = t % (2 * length);
            if (phase < 0)
            {
                phase += 2 * length;
            }
            return length - Math.Abs(phase - length);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host sets which keys are held and which touches are down.
    /// </summary>
    public static class Input
    {
        public static HashSet<string> keysHeld = new HashSet<string>();
        public static Touch[] touches = new Touch[0];
        public static bool multiTouchEnabled;

        public static bool GetKey(string name)
        {
            return keysHeld.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key.ToString().ToLowerInvariant());
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Camera
    {
        public static Camera main = new Camera();

        /// <summary>
        /// A plain orthographic view 10 units high, centred on the origin.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unitsPerPixel = 10f / Screen.height;
            return new Vector3((point.x - Screen.width / 2f) * unitsPerPixel, (point.y - Screen.height / 2f) * unitsPerPixel, point.z);
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        /// <summary>
        /// Set by Quit; the host stops when it sees it.
        /// </summary>
        public static bool quitRequested;

        public static void Quit()
        {
            Console.WriteLine("quit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Saved ints, kept as KEY=VALUE lines in the text file that the host names.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";

        static Dictionary<string, int> Read()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0 && int.TryParse(line.Substring(equals + 1), out int value))
                    {
                        values[line.Substring(0, equals)] = value;
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key)
        {
            Read().TryGetValue(key, out int value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Registers a prefab for the host: it leaves the scene, so it gets no Start or Update and
        /// Find doesn't see it.
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            Object.Destroy(prefab);
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            prefabs.TryGetValue(path, out GameObject prefab);
            return prefab;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        public void Rebind()
        {
        }
    }

    public class Collider : Component
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;

        /// <summary>
        /// Runs the handler only while the button and its parents are active and it is
        /// interactable; tells whether it could be pressed.
        /// </summary>
        public bool Click()
        {
            if (!interactable || !gameObject.activeInHierarchy)
            {
                return false;
            }
            onClick();
            return true;
        }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color32 color = new Color32(255, 255, 255, 255);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The objects of the loaded scene, in the order made.
        /// </summary>
        public static List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// The host's builders of the scenes, by build index.
        /// </summary>
        public static List<Action> scenes = new List<Action>();
        public static int loadedScene = -1;

        /// <summary>
        /// Every object of the loaded scene leaves, then the scene at that index is built. Statics
        /// and Time.timeScale stay.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.inScene = false;
            }
            objects.Clear();
            loadedScene = sceneBuildIndex;
            scenes[sceneBuildIndex]();
            Console.WriteLine("scene " + sceneBuildIndex);
        }
    }
}
