// Stand-in for the Unity engine, which is not rebuilt here: the scene's objects and components, the frames that
// call Awake and Update by name, and the coroutines, as far as the game's scripts use them.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || !a.Alive) && (b is null || !b.Alive);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            Engine.Awake(copy);
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        // As in Unity, the object goes at the end of the frame: until then it is still there and not == null.
        public static void Destroy(Object obj)
        {
            Engine.destroying.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        // A prefab is not in the scene: it is only copied by Instantiate.
        public GameObject(string name = "GameObject", bool prefab = false)
        {
            this.name = name;
            if (!prefab)
                Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; } = new Transform();

        /// <summary>
        /// This only sets the flag. An object that was inactive at load never gets Awake here,
        /// whereas Unity calls Awake on its first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    }

    // A box around its object, one board square wide by default; rays hit it while it is enabled.
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(2, 1, 2);
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Resume(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute
    {
    }

    // For the host alone: the scene's objects, and the frames, each moving engine time on by Step.
    public static class Engine
    {
        public const float Step = 0.1f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroying = new List<Object>();
        static float time;

        public static bool Waiting => coroutines.Count > 0;

        public static void Frame()
        {
            time += Step;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour != null && behaviour.gameObject.activeSelf)
                    Call(behaviour, "Update");
            }
            Input.click = false;
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.wakeTime <= time)
                    Resume(coroutine);
            }
            foreach (Object obj in destroying)
            {
                obj.destroyed = true;
                objects.Remove(obj as GameObject);
            }
            destroying.Clear();
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (coroutine.owner == null || !coroutine.routine.MoveNext())
                coroutines.Remove(coroutine);
            else
                coroutine.wakeTime = time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Awake(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (gameObject.activeSelf)
                    Call(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Only Awake and Update are ever called here. Unity also calls Start before the first
        /// Update.
        /// </summary>
        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // For the host alone: makes the scene's objects, as the scene file would hold them.
        public static Action build;

        public static Scene GetActiveScene() => new Scene();

        // The old scene's objects and coroutines go, the scene is built anew and its objects are woken.
        public static void LoadScene(int sceneBuildIndex)
        {
            // The load happens at once here, whereas Unity finishes it in the next frame.
            Engine.objects.ForEach(o => o.destroyed = true);
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            build();
            Engine.objects.ToList().ForEach(Engine.Awake);
        }
    }
}
