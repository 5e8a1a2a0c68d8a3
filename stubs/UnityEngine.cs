// A plain stand-in for the Unity engine, which can't be had here. It holds only the members that
// src/ and example/ call, and does the engine's part of running them: Awake, Start, Update,
// coroutines on a game clock, Resources read from the folder beside the program, buttons whose
// listeners run when pressed. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceID;
        internal readonly int instanceID = ++lastInstanceID;
        public string name;

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // No child hierarchy is kept, so only the object itself is looked at.
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    /// <summary>
    /// The host's side of the stand-in: the frame loop on its game clock. A behaviour wakes when
    /// it is added, starts before its first frame and updates each frame; a coroutine resumes in
    /// the first frame at which its WaitForSeconds has passed.
    /// </summary>
    public static class Engine
    {
        static double time;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> waiting = new();

        public static bool Waiting => waiting.Count > 0;

        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            foreach (MonoBehaviour behaviour in unstarted.ToArray())
            {
                unstarted.Remove(behaviour);
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                Call(behaviour, "Update");
            }
            foreach (var wait in waiting.Where(wait => wait.resumeAt <= time).ToArray())
            {
                waiting.Remove(wait);
                Step(wait.owner, wait.routine);
            }
        }

        internal static void Add(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
                unstarted.Add(behaviour);
                Call(behaviour, "Awake");
            }
        }

        internal static void Remove(GameObject gameObject)
        {
            behaviours.RemoveAll(behaviour => behaviour.gameObject == gameObject);
            unstarted.RemoveAll(behaviour => behaviour.gameObject == gameObject);
            waiting.RemoveAll(wait => wait.owner.gameObject == gameObject);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double delay = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
                waiting.Add((owner, routine, time + delay));
            }
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads the file at path (no extension) under the folder Resources beside the program;
        /// null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file == null)
            {
                return null;
            }
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) }
                : typeof(T) == typeof(AudioClip) ? new AudioClip { length = WavLength(File.ReadAllBytes(file)) }
                : new Sprite();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset as T;
        }

        // The data chunk's size over the fmt chunk's byte rate.
        static float WavLength(byte[] wav)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
            {
                string chunk = Encoding.ASCII.GetString(wav, at, 4);
                if (chunk == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(wav, at + 16);
                }
                else if (chunk == "data")
                {
                    return (float)BitConverter.ToInt32(wav, at + 4) / byteRate;
                }
            }
            return 0f;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class ScriptableObject : Object { }

    public class Canvas : Component { }

    public class AudioSource : Component
    {
        // Nothing can sound here, so the clip is named in the log instead.
        public void PlayOneShot(AudioClip clip) => Debug.Log("AudioSource plays " + clip.name);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class JsonUtility
    {
        /// <summary>
        /// The object's public fields; an engine object among them is written as a reference.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint };
            options.Converters.Add(new ReferenceConverter());
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        class ReferenceConverter : JsonConverter<Object>
        {
            public override bool HandleNull => true;

            public override bool CanConvert(Type type) => typeof(Object).IsAssignableFrom(type);

            public override Object Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
                => throw new NotSupportedException();

            public override void Write(Utf8JsonWriter writer, Object value, JsonSerializerOptions options)
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value?.instanceID ?? 0);
                writer.WriteEndObject();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void RemoveAllListeners() => listeners.Clear();

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
