// Plain stand-in for Unity's API, not Unity: objects, components, behaviours and the animator's
// parameter store, with only the members that src/ and example/ call.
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
        internal bool destroyed;

        private Object Alive() => destroyed ? null : this;

        // A destroyed object compares equal to null, as Unity's objects do.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a?.Alive(), b?.Alive());
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        internal virtual void Doom() => destroyed = true;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            // The clone is always active here, while Unity's Instantiate keeps the original's
            // active state.
            copy.Enable(true);
            // Only the source's own components are copied, with no children and no parent, whereas
            // Unity's Instantiate clones the whole hierarchy under the object.
            return original is GameObject ? copy as T : copy.components.First(c => c.GetType() == original.GetType()) as T;
        }

        public static T FindFirstObjectByType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => FindFirstObjectByType<T>();
    }

    public class GameObject : Object
    {
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A name containing '/' is compared literally here, while Unity treats it as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (!Engine.building && activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.Enable(true);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Engine.building && was != activeInHierarchy)
            {
                Enable(value);
            }
        }

        // Tells this object's behaviours, and those of its active children, that they have turned on
        // or off in the hierarchy.
        internal void Enable(bool on)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Enable(on);
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Enable(on);
                }
            }
        }

        internal override void Doom()
        {
            base.Doom();
            Engine.objects.Remove(this);
            transform.parent = null;
            components.ForEach(c => c.destroyed = true);
            foreach (Transform child in transform)
            {
                child.gameObject.Doom();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        internal override void Doom()
        {
            base.Doom();
            gameObject.components.Remove(this);
        }
    }

    /// <summary>
    /// Positions are kept as they are set: a child does not follow its parent.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        private bool awake;
        internal bool started;
        private List<(IEnumerator routine, float resume)> routines = new List<(IEnumerator, float)>();
        private List<(string method, float due)> invokes = new List<(string, float)>();

        internal void Enable(bool on)
        {
            if (on && !awake)
            {
                awake = true;
                Send("Awake");
            }
            Send(on ? "OnEnable" : "OnDisable");
            if (!on)
            {
                routines.Clear();
            }
        }

        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        public void StartCoroutine(IEnumerator routine) => Step(routine);

        private void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Anything other than WaitForSeconds, such as yield return null, resumes as soon
                // as RunDue runs. For a coroutine started in Update, that is the same frame,
                // whereas Unity resumes it on the next frame.
                routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
            }
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        internal void RunDue()
        {
            foreach (var entry in routines.Where(r => Time.time >= r.resume).ToList())
            {
                routines.Remove(entry);
                Step(entry.routine);
            }
            foreach (var entry in invokes.Where(i => Time.time >= i.due).ToList())
            {
                invokes.Remove(entry);
                Send(entry.method);
            }
        }

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awake = copy.started = false;
            copy.routines = new List<(IEnumerator, float)>();
            copy.invokes = new List<(string, float)>();
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Animator : Component
    {
        public float speed = 1f;

        /// <summary>
        /// The values set so far, for the host to show.
        /// </summary>
        public readonly SortedDictionary<string, object> Parameters = new SortedDictionary<string, object>();

        public void SetFloat(string name, float value) => Parameters[name] = value;

        public float GetFloat(string name) => Parameters.TryGetValue(name, out object value) ? (float)value : 0f;

        public void SetBool(string name, bool value) => Parameters[name] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public struct AnimatorStateInfo
    {
        // The stand-in has no animator controller, so no state is playing and no name matches.
        public bool IsName(string name) => false;

        public int shortNameHash => 0;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The attribute does nothing in this stub, and AddComponent ignores it, while Unity adds
        /// the required component automatically.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
