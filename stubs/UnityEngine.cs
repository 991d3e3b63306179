// Stand-in for the Unity engine (UnityEngine): its objects, components, transforms and values, as the mod and the host use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Marks the object's root as kept: a scene load leaves it in place.</summary>
        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.kept = true;

        /// <summary>The components of type T on active objects, as Unity returns them.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool kept { get; internal set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>UI components turn the transform into a RectTransform; a behaviour gets Awake and OnEnable at once.</summary>
        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if ((component is Canvas || component is UI.Graphic) && !(transform is RectTransform))
                components[components.IndexOf(transform)] = transform = transform.ToRect();
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.Send(behaviour, "Awake");
                Engine.Send(behaviour, "OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>
        /// Only flips the flag and sends no Awake, OnEnable or OnDisable, unlike Unity, so a PUN
        /// callback target stays registered while its object is inactive.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString());
            // Gets a plain Renderer and Collider, not Unity's mesh filter, mesh renderer and
            // shape-specific collider.
            primitive.AddComponent<Renderer>().material = new Material(Shader.Find("Standard"));
            primitive.AddComponent<Collider>();
            return primitive;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>Translation only: a child's world position is its parent's plus its local one.</summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal RectTransform ToRect()
        {
            RectTransform rect = new RectTransform { gameObject = gameObject, localPosition = localPosition, rotation = rotation, localScale = localScale, parentTransform = parentTransform, children = children };
            if (parentTransform != null)
                parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            children.ForEach(child => child.parentTransform = rect);
            return rect;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field. In Unity, reading material first copies a shared material for this
        /// renderer, but here a colour change reaches every renderer that holds the same Material.
        /// </summary>
        public Material material;
        public bool enabled = true;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    public class Collider : Component { }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class Material
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) => this.shader = shader;
    }

    public class Shader
    {
        internal static readonly List<Shader> loaded = new List<Shader> { new Shader("Standard"), new Shader("GUI/Text Shader") };
        public string name;
        internal Shader(string name) => this.name = name;

        /// <summary>Null when no loaded shader has that name.</summary>
        public static Shader Find(string name) => loaded.FirstOrDefault(s => s.name == name);
    }

    public class Texture
    {
        public string name;
    }

    public class Font
    {
        public string name;
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum KeyCode { A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// A fixed step, so Time.time is frameCount times 0.02, for example 1.0 after 50 frames.
        /// Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => frameCount * deltaTime;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
