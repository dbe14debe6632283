// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour and
// coroutines. Written from the game's calls; EngineHost.RunFrame sends the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool isDestroyed;
        internal bool isPendingDestroy;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool Alive(Object obj) => (object)obj != null && !obj.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a), aliveB = Alive(b);
            if (!aliveA || !aliveB) return aliveA == aliveB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => Alive(obj);
        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && !Alive(this);
        public override int GetHashCode() => id;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!Alive(obj) || obj.isPendingDestroy) return;
            obj.isPendingDestroy = true;
            Scene.pendingDestroys.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Scene.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Scene.Clone(original, parent);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        /// <summary>A RectTransform among the types becomes the transform, as for UI objects.</summary>
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }
        internal GameObject(string name, bool isRect)
        {
            this.name = name;
            transform = isRect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Scene.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Gone => isDestroyed || isPendingDestroy || (transform.parent != null && transform.parent.gameObject.Gone);

        internal void SetActiveRaw(bool value) { active = value; }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            Scene.ActivationChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            // Only Awake is sent here; Unity also sends OnEnable to a component added to an active
            // object.
            if (activeInHierarchy) Scene.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal bool Gone => isDestroyed || isPendingDestroy || gameObject.Gone;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so turning a script on or off sends no OnEnable or OnDisable, unlike
        /// Unity, where enabled is a property that sends them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Starts the routine even when the object is inactive, unlike Unity, which refuses to
        /// start a coroutine on an inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Scene.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null) coroutine.done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Step()
        {
            if (done) return;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                done = true;
                Debug.Log(e);
                return;
            }
            // Every yielded value resumes in a later frame once any WaitForSeconds time has
            // passed, WaitForEndOfFrame and a yielded Coroutine included; Unity instead resumes
            // WaitForEndOfFrame at the end of the same frame and waits for a yielded Coroutine to
            // finish.
            resumeFrame = Scene.frame + 1;
            resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public sealed class HideInInspector : Attribute { }

    /// <summary>The scene's objects, the frame's phases, message dispatch and Instantiate's copy.</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());

        static bool Runs(MonoBehaviour mb) => !mb.isDestroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void RunFrame()
        {
            foreach (var mb in Behaviours())
            {
                if (Runs(mb) && mb.awoken && !mb.started) { mb.started = true; Send(mb, "Start"); }
            }
            foreach (var mb in Behaviours())
            {
                if (Runs(mb) && mb.started) Send(mb, "Update");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.isDestroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutine.done = true;
                else if (coroutine.resumeFrame <= frame && Time.time >= coroutine.resumeTime) coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
            // Physics and its contact messages come after Update and the coroutines, once per
            // frame with that frame's deltaTime, whereas Unity runs its physics steps before
            // Update at a fixed timestep.
            Physics2D.Step(Time.deltaTime);
            foreach (var mb in Behaviours())
            {
                if (Runs(mb) && mb.started) Send(mb, "OnGUI");
            }
            while (pendingDestroys.Count > 0)
            {
                var obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
            Time.time += Time.deltaTime;
            frame++;
        }

        /// <summary>
        /// Marks and unlinks only: no OnDisable or OnDestroy message reaches a destroyed script,
        /// unlike Unity, which sends both.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            obj.isDestroyed = true;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var component in go.components) component.isDestroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        internal static void Clear()
        {
            foreach (var go in objects.ToArray()) DestroyNow(go);
            pendingDestroys.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            frame = 0;
        }

        /// <summary>
        /// Activation sends only Awake, and deactivation only stops coroutines; Unity also sends
        /// OnEnable and OnDisable.
        /// </summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (!wasActive && go.activeInHierarchy) AwakeHierarchy(go);
            if (wasActive && !go.activeInHierarchy)
            {
                foreach (var coroutine in coroutines)
                {
                    if (!coroutine.owner.gameObject.activeInHierarchy) coroutine.done = true;
                }
            }
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            foreach (var component in go.components.ToArray()) Awake(component);
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) AwakeHierarchy(child.gameObject);
            }
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
        }

        /// <summary>Calls the named message on the script or its base classes, private ones too;
        /// an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            var type = mb.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                methods[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void SendAll(GameObject go, string message, object argument)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, argument);
        }

        /// <summary>Copies the hierarchy with every component's fields; references into the copied
        /// hierarchy, Button listeners included, point at the copy.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component component && !(component is Transform)) CopyFields(component, (Component)pair.Value, map);
            }
            if (parent != null)
            {
                copy.transform.SetParentRaw(parent);
            }
            else
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            if (copy.activeInHierarchy) AwakeHierarchy(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            copy.SetActiveRaw(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (var component in source.components)
            {
                if (component is Transform) continue;
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Every instance field is copied, private and non-serialized ones too, unlike Unity's
        /// Instantiate, which copies only serialized fields. The loop stops at MonoBehaviour, so a
        /// script's enabled flag is not copied and the copy of a disabled script comes out enabled,
        /// while Unity keeps it disabled.
        /// </summary>
        static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is UnityEvent unityEvent)
            {
                var copy = new UnityEvent();
                foreach (var listener in unityEvent.listeners)
                {
                    copy.listeners.Add(listener.Target != null && map.TryGetValue(listener.Target, out var target)
                        ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, listener.Method)
                        : listener);
                }
                return copy;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
