// Stand-in for the Unity 4 engine (UnityEngine), which these machines lack: only the members the
// game's scripts call, plus Engine, the host's handle for building scenes and running frames.
// Nothing is rendered or simulated; the engine's part the scripts rely on (the calls into each
// script, time, Invoke, coroutines, Destroy, GUI buttons, level loads) is done for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static string[] levels = { "MainMenu", "car", "level2" };
        // Set by the host: builds the named scene and wires its scripts' fields.
        public static Action<string> build;
        internal static float time;
        internal static int next = -1;
        static List<Tuple<float, MonoBehaviour, Action>> timers = new List<Tuple<float, MonoBehaviour, Action>>();

        public static void Load(int level)
        {
            objects.Clear();
            timers.Clear();
            Application.loadedLevel = level;
            build(levels[level]);
            foreach (MonoBehaviour b in Scripts()) b.Call("Awake");
        }

        internal static void After(MonoBehaviour owner, float seconds, Action run)
        {
            timers.Add(Tuple.Create(time + seconds, owner, run));
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        // One frame of 0.02 s of scaled time; true when it ended by loading a level.
        public static bool Frame()
        {
            time += 0.02f * Time.timeScale;
            GUI.drawn.Clear();
            GUI.pressTaken = false;
            foreach (MonoBehaviour b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (Rigidbody r in objects.SelectMany(o => o.GetComponents<Rigidbody>()))
                    r.torque = r.relativeTorque = new Vector3();
                foreach (MonoBehaviour b in Scripts()) b.Call("FixedUpdate");
            }
            foreach (MonoBehaviour b in Scripts()) b.Call("Update");
            foreach (var t in timers.Where(t => t.Item1 <= time).ToList())
            {
                timers.Remove(t);
                if (t.Item2 == null || objects.Contains(t.Item2.gameObject)) t.Item3();
            }
            foreach (MonoBehaviour b in Scripts()) b.Call("OnGUI");
            if (next < 0) return false;
            int level = next;
            next = -1;
            Load(level);
            return true;
        }
    }

    public class Object
    {
        public string name;

        public static void Destroy(Object obj, float t)
        {
            // Only a GameObject is removed in this stub, and only from the list; destroying a
            // component does nothing, unlike Unity, which removes the component.
            Engine.After(null, t, () => Engine.objects.Remove(obj as GameObject));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public bool activeInHierarchy { get { return activeSelf; } }
        public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return GetComponents<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

        /// <summary>
        /// Inactive objects are found too in this stub, unlike Unity, whose GameObject.Find returns
        /// only active objects.
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }

        public void SendMessage(string method, object value)
        {
            // A script lacking the method is skipped silently here, unlike Unity, which by default
            // logs an error when no receiver is found.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.GetComponent<Transform>(); } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
        public HingeJoint hingeJoint { get { return gameObject.GetComponent<HingeJoint>(); } }
        public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
        public string tag { get { return gameObject.tag; } }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) { Console.WriteLine(message); }

        public void Invoke(string method, float seconds)
        {
            Engine.After(this, seconds, () => Call(method));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            Engine.After(this, wait == null ? 0 : wait.seconds, () => StartCoroutine(routine));
        }

        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, args);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component { public Vector3 eulerAngles; }
    public class Collider : Component { }
    public class ParticleEmitter : Component { public float maxSize; }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass;
        // The torque given in this physics step, relative to the body and in world space.
        public Vector3 relativeTorque, torque;

        public void AddRelativeTorque(float x, float y, float z)
        {
            relativeTorque = new Vector3(relativeTorque.x + x, relativeTorque.y + y, relativeTorque.z + z);
        }

        public void AddTorque(float x, float y, float z, ForceMode mode)
        {
            // The ForceMode argument is ignored in this stub and the torque is only summed, while
            // Unity applies it to the body by that mode.
            torque = new Vector3(torque.x + x, torque.y + y, torque.z + z);
        }
    }

    public struct JointMotor
    {
        public float targetVelocity, force;
        public bool freeSpin;
    }

    public class HingeJoint : Component
    {
        public JointMotor motor;
        public bool useMotor;
    }

    public enum ForceMode { Acceleration }
    public enum KeyCode { Escape }
    public enum AndroidActivityIndicatorStyle { Large }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        // The signed shortest turn from current to target, in -180..180.
        public static float DeltaAngle(float current, float target)
        {
            float d = ((target - current) % 360 + 360) % 360;
            return d > 180 ? d - 360 : d;
        }
    }

    public static class Time { public static float timeScale = 1; }

    public static class Input
    {
        // Set by the host: the key or button held, the finger's GUI position, and whether either
        // went down this frame.
        public static string held;
        public static Vector3? touch;
        public static bool down;

        public static bool anyKeyDown { get { return down; } }
        public static bool GetKeyDown(KeyCode key) { return down && held == key.ToString(); }
        public static bool GetButton(string button) { return held == button; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, where Unity gives the real screen size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public class Texture : Object { }
    public class AudioClip : Object { }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth, fixedHeight;
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
        public GUIStyle horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static int depth;
        // What was drawn this frame (texture name or quoted text, and where), for the host to show.
        public static List<Tuple<string, Rect>> drawn = new List<Tuple<string, Rect>>();
        internal static bool pressTaken;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            // True in the frame the press goes down, at most once a frame, unlike Unity's
            // GUI.Button, which reports a click when the press is released.
            if (pressTaken || !Input.down || !RepeatButton(position, text, style)) return false;
            return pressTaken = true;
        }

        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            return Input.touch != null && position.Contains(Input.touch.Value);
        }

        public static void DrawTexture(Rect position, Texture image) { drawn.Add(Tuple.Create(image.name, position)); }
        public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(Tuple.Create("\"" + text + "\"", position)); }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        /// <summary>
        /// Plays nothing in this stub, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { object v; return values.TryGetValue(key, out v) ? v as string ?? "" : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        /// <summary>
        /// Writes nothing in this stub, so values live only in memory, where Unity writes them to
        /// storage.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static int loadedLevel;
        // Set by Quit, for the host to end on.
        public static bool quitAsked;

        public static void LoadLevel(int index) { Engine.next = index; }
        public static void LoadLevel(string name) { Engine.next = Array.IndexOf(Engine.levels, name); }
        /// <summary>
        /// Only prints the address in this stub, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            // Only sets the flag in this stub, where a Unity player build ends the app.
            quitAsked = true;
        }
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }

    // Keeps its value between minValue and maxValue, as the UI slider does.
    public class Slider : Component
    {
        public float minValue = 0, maxValue = 1;
        float current;
        public float value
        {
            get { return current; }
            set { current = Math.Min(Math.Max(value, minValue), maxValue); }
        }
    }
}
