// Stand-in for the Unity engine (UnityEngine): not the real engine. It keeps the game objects and
// their components, runs the scripts' messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy, Invoke, coroutines) the way Unity does and holds the values that the scripts set.
// There is no renderer, no physics solver and no sound. Host.cs drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject keeps its components in a list whose first entry is always its Transform,
    /// and scene objects form Transform trees whose roots are listed in Engine.roots. Engine finds
    /// script messages by reflection and runs them as objects are built, enabled, copied or
    /// destroyed, while Destroy only queues an object and ProcessDestroys acts on the queue.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string m_Name;

        public virtual string name { get => m_Name; set => m_Name = value; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.kept = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Clone(original, null, position);
            Engine.GameObjectOf(copy).transform.rotation = rotation;
            return copy;
        }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Gives the bare name; Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool asset;
        internal bool m_Active = true;

        public string tag = "Untagged";

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            components.Add(t);
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false)
        {
            Engine.roots.Add(this);
        }

        /// <summary>A UI object: it gets a RectTransform, then the given components.</summary>
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            // Unity gives new GameObject(name, types) a RectTransform only when one of the types
            // needs it; here every object made this way gets one.
            Engine.roots.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

        /// <summary>False for a prefab and everything under it: their scripts don't run.</summary>
        internal bool InScene
        {
            get
            {
                var t = transform;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return !t.gameObject.asset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy && InScene && !Engine.loading)
            {
                Engine.Enable(this, value, false);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && InScene && !Engine.loading)
            {
                Engine.Wake(mb, true);
            }
            return c;
        }

        /// <summary>Calls the named method, whatever its access, on every script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, 1) ?? Engine.FindMethod(mb.GetType(), methodName, 0);
                // A message that no script receives is dropped silently here, while Unity's
                // SendMessage logs an error by default.
                if (m != null)
                {
                    Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls neither OnEnable nor OnDisable, as Unity does for
        /// a script on an active object.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal bool IsActiveAndEnabled => !destroyed && enabled && gameObject.activeInHierarchy;

        /// <summary>Runs the routine to its first yield; null waits a frame, WaitForSeconds scaled time.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even on an inactive object and, as Host.Step shows, only its end
            // or its owner's destruction removes it; Unity refuses to start a coroutine on an
            // inactive object and stops running ones when the object is deactivated.
            var r = new Engine.Routine { owner = this, body = routine };
            if (Engine.Advance(r))
            {
                Engine.routines.Add(r);
            }
            return new Coroutine();
        }

        /// <summary>Calls the named method, whatever its access, after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Engine.clock + time });
        }

        public void CancelInvoke() => Engine.invokes.RemoveAll(p => p.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(p => p.owner == this && p.method == methodName);
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Enumerates its children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_Euler;

        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        /// <summary>The parent's world position plus the local one; parents' rotation and scale are not applied.</summary>
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }

        /// <summary>Each angle is kept in [0, 360), as Unity reports it.</summary>
        public Vector3 eulerAngles
        {
            get => m_Euler;
            set => m_Euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Quaternion rotation { get => new Quaternion { euler = m_Euler }; set => eulerAngles = value.euler; }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        /// <summary>Finds a child by name, or a descendant by a path such as "a/b".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        /// <summary>
        /// Adds the angles to the stored Euler angles, which matches Unity, where the turn is
        /// composed with the current rotation, only in simple cases such as turns about z alone.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles = m_Euler + new Vector3(xAngle, yAngle, zAngle);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        static float Wrap(float angle) => ((angle % 360) + 360) % 360;
    }

    public class RectTransform : Transform
    {
        /// <summary>The x and y of the local position.</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object: Unity also calls Awake and OnEnable on a newly created
        /// ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>The active camera on an object tagged "MainCamera".</summary>
        public static Camera main => Engine.All().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Maps the screen (origin bottom left) onto the orthographic view centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize * 2;
            float w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, c.z + p.z);
        }
    }

    public class LineRenderer : Component
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3>();

        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
                m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    /// <summary>Holds a body's state; it moves only when the host moves it.</summary>
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float gravityScale = 1;
        public float mass = 1;

        /// <summary>Changes a dynamic body's velocity by force x 0.02 s / mass, as one physics step would.</summary>
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += force * (0.02f / mass);
            }
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>What a script hears of the other body in a collision.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
    }

    public class Animator : Behaviour { }

    /// <summary>Nothing is drawn.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    /// <summary>Keeps its clip and the last clip it played; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        internal AudioClip lastPlayed;

        public void Play() => lastPlayed = clip;
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => lastPlayed = clip;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    /// <summary>Reads Resources/ beside the program; a missing file gives null.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string text = File.Exists(file + ".json") ? File.ReadAllText(file + ".json")
                : File.Exists(file + ".txt") ? File.ReadAllText(file + ".txt") : null;
            Object asset = null;
            if (systemTypeInstance == typeof(Sprite) && File.Exists(file + ".png"))
            {
                asset = new Sprite();
            }
            else if (systemTypeInstance == typeof(TextAsset) && text != null)
            {
                asset = new TextAsset { text = text };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && text != null)
            {
                asset = (Object)JsonUtility.FromJson(text, systemTypeInstance);
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                loaded[key] = asset;
            }
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }

    /// <summary>The engine's own state: objects, scripts, pending invokes and coroutines.</summary>
    internal static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double at;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        /// <summary>Scaled seconds since the start.</summary>
        internal static double clock;
        internal static int frame;
        internal static bool loading;
        internal static string pendingScene;

        /// <summary>Every scene object, parents before children.</summary>
        internal static IEnumerable<GameObject> All()
        {
            foreach (var root in roots.ToList())
            {
                foreach (var go in Tree(root))
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var d in Tree(child.gameObject))
                {
                    yield return d;
                }
            }
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        /// <summary>Runs Awake (once) then OnEnable, or OnDisable, on the active objects of a tree.</summary>
        internal static void Enable(GameObject go, bool on, bool onlyNew)
        {
            if (!go.m_Active)
            {
                return;
            }
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && (!onlyNew || !mb.awoken))
                {
                    Wake(mb, mb.enabled);
                }
                else if (!on && mb.awoken && mb.enabled)
                {
                    Call(mb, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                Enable(child.gameObject, on, onlyNew);
            }
        }

        internal static void Wake(MonoBehaviour mb, bool enable)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (enable && !mb.destroyed)
            {
                Call(mb, "OnEnable");
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameterCount);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m != null)
            {
                Call(mb, m, null);
            }
        }

        /// <summary>A script's exception reaches the caller as it was thrown.</summary>
        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity instead logs a script's exception and goes on with the other scripts and
                // the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine)
            {
                mb.StartCoroutine(routine);
            }
        }

        /// <summary>Moves a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                return false;
            }
            r.frame = frame;
            // Any yield other than WaitForSeconds, including a nested IEnumerator or Coroutine,
            // waits one frame here; Unity waits for a yielded coroutine to finish.
            r.at = clock + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            roots.Add(copy);
            copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (copy.activeInHierarchy && copy.InScene && !loading)
            {
                Enable(copy, true, true);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform) { tag = source.tag, m_Active = source.m_Active };
            map[source] = go;
            Transform from = source.transform, to = go.transform;
            map[from] = to;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_Euler = from.m_Euler;
            to.localScale = from.localScale;
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.m_GameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in from.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = to;
                to.children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>Copies public and [SerializeField] fields; references into the original point to the clone's counterparts.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            // Arrays and other reference values are shared with the original rather than copied;
            // Unity's Instantiate gives the clone its own copies of serialized arrays and
            // serializable class fields.
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        internal static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed)
                {
                    continue;
                }
                // A queued Transform fits neither branch and is dropped silently; Unity logs an
                // error when asked to destroy a Transform.
                if (o is GameObject go)
                {
                    DestroyNow(go);
                }
                else if (o is Component c && !(c is Transform))
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        // Unity calls OnDisable before OnDestroy for a destroyed script that is
                        // enabled on an active object; here only OnDestroy runs.
                        Call(mb, "OnDestroy");
                    }
                }
            }
        }

        /// <summary>Runs OnDestroy in the tree, marks it destroyed and takes it out of the scene.</summary>
        internal static void DestroyNow(GameObject go)
        {
            foreach (var child in go.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            foreach (var c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            if (go.transform.m_Parent != null)
            {
                go.transform.m_Parent.children.Remove(go.transform);
            }
            roots.Remove(go);
            // OnDisable is not called first here either, though Unity calls it on each enabled
            // script of an active object it destroys.
            foreach (var mb in go.components.OfType<MonoBehaviour>().Where(m => m.awoken))
            {
                Call(mb, "OnDestroy");
            }
        }
    }
}
