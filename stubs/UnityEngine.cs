// Unity stand-in: a plain replacement for the UnityEngine members that the game's scripts and the example call.
// Not an engine: no rendering, layout or physics. Objects live in plain lists; Application.RunFrame is the
// stand-in's own player loop (Start, then pending Destroy calls, then the coroutines waiting for the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // Unity names a clone with a "(Clone)" suffix, but the copy here keeps the original's
            // name.
            var clone = original.Clone(parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(GameObject obj)
        {
            Application.Destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)Components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        Component Add(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            Application.Awake(component);
            return component;
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name);
            foreach (var component in Components.Skip(1))
            {
                clone.Add(component.Copy());
            }

            for (var i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Clone(clone.transform);
            }

            clone.transform.SetParent(parent);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return gameObject.TryGetComponent(out component);
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// This is a plain field, so setting it moves no children; Unity's position moves the whole
        /// hierarchy.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        /// <summary>
        /// Returns the angles exactly as stored, whereas Unity's getter wraps them into 0 to 360.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parent.children.IndexOf(this);
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields, it resumes at the next RunFrame; Unity honours the
            // yield instruction, such as WaitForSeconds.
            if (routine.MoveNext())
            {
                Application.Waiting.Add(routine);
            }
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Application
    {
        internal static readonly List<GameObject> Destroyed = new List<GameObject>();
        internal static List<IEnumerator> Waiting = new List<IEnumerator>();
        static readonly List<MonoBehaviour> Alive = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> Starting = new List<MonoBehaviour>();

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Alive.Add(behaviour);
                Starting.Add(behaviour);
                Call(behaviour, "Awake");
            }
        }

        // Runs one frame; true while a Start, a Destroy or a coroutine is still pending.
        public static bool RunFrame()
        {
            foreach (var behaviour in Starting.ToArray())
            {
                Starting.Remove(behaviour);
                Call(behaviour, "Start");
            }

            foreach (var obj in Destroyed.ToArray())
            {
                // Only the object's own behaviours get OnDestroy here, whereas Unity also destroys
                // its children.
                obj.transform.SetParent(null);
                foreach (var behaviour in obj.Components.OfType<MonoBehaviour>().Where(Alive.Remove))
                {
                    Call(behaviour, "OnDestroy");
                }
            }

            Destroyed.Clear();
            var resumed = Waiting;
            Waiting = new List<IEnumerator>();
            foreach (var routine in resumed)
            {
                if (routine.MoveNext())
                {
                    Waiting.Add(routine);
                }
            }

            return Starting.Count + Destroyed.Count + Waiting.Count > 0;
        }

        // Quits as Unity does: every object's OnDestroy.
        public static void Quit()
        {
            foreach (var behaviour in Alive.ToArray())
            {
                Call(behaviour, "OnDestroy");
            }

            Alive.Clear();
            Starting.Clear();
            Destroyed.Clear();
            Waiting.Clear();
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.Invoke(behaviour, null) is IEnumerator routine)
            {
                behaviour.StartCoroutine(routine);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
