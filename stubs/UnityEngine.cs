// A plain stand-in for the Unity engine, which does not run here: only the members that the scripts call,
// with PlayerLoop doing the player's part (Awake, Start, coroutines, Invoke).
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        const float frame = 1f / 32;
        internal static float time;
        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();

        // Runs frames for the given seconds of game time, at least one.
        public static void Run(float seconds)
        {
            float end = time + seconds;
            do
            {
                foreach (MonoBehaviour behaviour in starting.ToArray())
                {
                    starting.Remove(behaviour);
                    if (Call(behaviour, "Start") is IEnumerator coroutine)
                    {
                        coroutines.Add(coroutine);
                    }
                }
                foreach (IEnumerator coroutine in coroutines.ToArray())
                {
                    if (!coroutine.MoveNext())
                    {
                        coroutines.Remove(coroutine);
                    }
                }
                time += frame;
                foreach (var invoke in invokes.ToArray())
                {
                    if (invoke.at <= time && invokes.Remove(invoke))
                    {
                        Call(invoke.target, invoke.method);
                    }
                }
            }
            while (time < end);
        }

        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }

    public class GameObject
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, which the UI code reads for sizes; in Unity
            // a new GameObject gets a plain Transform.
            transform = AddComponent<RectTransform>();
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // Awake runs here even when the object is inactive, while Unity delays Awake until
                // the object is first activated.
                PlayerLoop.Call(behaviour, "Awake");
                PlayerLoop.starting.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, PlayerLoop.time + time));

        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect is just the size delta at the origin here; in Unity it also depends on the
        /// anchors and pivot.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }

    public record struct Rect(float x, float y, float width, float height);

    public record struct Vector2(float x, float y);

    public record Texture2D(int width, int height);

    public record Sprite(Rect rect)
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite(rect);
    }

    // Downloads its URL at once; texture reads a PNG's size from its header.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        static readonly byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10 };
        byte[] bytes = { };

        public string text { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// The download finishes inside the constructor, unlike Unity's WWW, which loads in the
        /// background and is waited on by yielding it.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                text = Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public Texture2D texture => bytes.Length < 24 || !bytes.AsSpan(0, 8).SequenceEqual(png) ? null
            : new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// The address is only printed here instead of being opened as in Unity.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which saves PlayerPrefs to
        /// disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Console.WriteLine("Analytics " + customEventName);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class RawImage : Component
    {
        public Texture2D texture;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void RemoveAllListeners() => listeners = null;

        public void Invoke() => listeners?.Invoke();
    }
}
