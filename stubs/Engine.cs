// Stand-in for the Unity engine's player loop and devices (keys, pointer, trigger contacts) and its immediate-mode GUI; only the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Vector2? click;
        private static (string text, Vector2 at)? typing;
        private static readonly List<string> drawn = new List<string>();

        public static IEnumerable<GameObject> Objects => objects;
        /// <summary>The GUI controls drawn in the last frame's Repaint, one line each.</summary>
        public static IReadOnlyList<string> Drawn => drawn;
        /// <summary>Every exception a message threw; the engine logs it and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void LoadShader(string name) => Shader.loaded.Add(new Shader(name));
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void Click(float x, float y) => click = new Vector2(x, y);
        public static void Type(string text, float x, float y) => typing = (text, new Vector2(x, y));

        /// <summary>One frame: Start where due, FixedUpdate, Update, coroutines, then OnGUI once for each GUI event (Layout, then Repaint); input lasts one frame.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Broadcast("FixedUpdate");
            Broadcast("Update");
            // A coroutine whose object is inactive waits here and resumes once the object is
            // active again, whereas Unity stops the coroutines of a deactivated object.
            foreach (var entry in coroutines.ToList())
                if (entry.owner.gameObject.activeInHierarchy && Time.time >= entry.resumeAt)
                    Advance(entry.owner, entry.routine);
            // Only Layout and Repaint are sent, once each, where Unity also sends mouse and key
            // events to OnGUI.
            foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                drawn.Clear();
                Broadcast("OnGUI");
            }
            keysDown.Clear();
            click = null;
            typing = null;
        }

        /// <summary>A trigger contact: the touched object's behaviours get OnTriggerEnter with the touching collider.</summary>
        public static void Touch(Collider touching, GameObject touched)
        {
            // Only the touched object hears the contact, with no Rigidbody or trigger flag needed,
            // whereas Unity sends OnTriggerEnter to both objects.
            foreach (MonoBehaviour behaviour in touched.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, "OnTriggerEnter", touching);
        }

        private static void Broadcast(string message)
        {
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                Send(behaviour, message);
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[(behaviour.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine($"{behaviour.GetType().Name}.{message}: {e.InnerException}");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Advance(owner, routine);
            return new Coroutine();
        }

        /// <summary>Runs the routine to its next yield; a WaitForSeconds holds it until that much time has gone.</summary>
        private static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.routine == routine);
            if (routine.MoveNext())
                coroutines.Add((owner, routine, routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0));
        }

        internal static void Draw(string control, Rect position, string text) => Draw(control, $"{position} {text}");
        internal static void Draw(string control, string text) => drawn.Add($"{control} {text}");

        /// <summary>True for the first control drawn under this frame's click.</summary>
        internal static bool TakeClick(Rect position)
        {
            // The click goes to the first control under it in the Layout pass, so GUI.Button
            // returns true during Layout, where Unity returns true only on mouse-up.
            if (click == null || !position.Contains(click.Value)) return false;
            click = null;
            return true;
        }

        internal static string TakeTyping(Rect position, string text)
        {
            if (typing == null || !position.Contains(typing.Value.at)) return text;
            text += typing.Value.text;
            typing = null;
            return text;
        }
    }

    public enum EventType { Layout, Repaint }

    /// <summary>The GUI event that the current OnGUI call handles.</summary>
    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static void Box(Rect position, string text) => Engine.Draw("Box", position, text);

        public static bool Button(Rect position, string text)
        {
            Engine.Draw("Button", position, text);
            return Engine.TakeClick(position);
        }

        public static string TextArea(Rect position, string text)
        {
            text = Engine.TakeTyping(position, text ?? "");
            Engine.Draw("TextArea", position, text);
            return text;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Engine.Draw("Window", clientRect, text);
            func(id);
            return clientRect;
        }

        /// <summary>
        /// Does nothing, and Window returns its rect unchanged, so a window never moves, unlike
        /// Unity.
        /// </summary>
        public static void DragWindow() { }
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => Engine.Draw("Label", text);
        public static void Space(float pixels) { }
    }
}
