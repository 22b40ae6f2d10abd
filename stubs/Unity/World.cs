// Stands in for Unity's engine loop for this project: one global world of scene objects, frames,
// the lifecycle messages, coroutines, destruction, cloning and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static string ActiveScene = "";
        internal static int Frame;

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<Behaviour> deferredAwakes;
        private static string pendingScene;
        private static AsyncOperation pendingOperation;

        internal static void Clear()
        {
            foreach (GameObject gameObject in Objects.ToList())
            {
                gameObject.isDestroyed = true;
            }
            Objects.Clear();
            Behaviours.Clear();
            Scenes.Clear();
            coroutines.Clear();
            destroys.Clear();
            Physics.Overlaps.Clear();
            ActiveScene = "";
            Frame = 0;
            pendingScene = null;
            pendingOperation = null;
        }

        internal static void Register(GameObject gameObject)
        {
            Objects.Add(gameObject);
        }

        internal static GameObject Find(Predicate<GameObject> match)
        {
            return Objects.Find(o => !o.isDestroyed && o.activeInHierarchy && match(o));
        }

        internal static List<GameObject> FindAll(Predicate<GameObject> match)
        {
            return Objects.FindAll(o => !o.isDestroyed && o.activeInHierarchy && match(o));
        }

        internal static Component AddComponent(GameObject gameObject, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!gameObject.components.Any(c => require.Required.IsInstanceOfType(c)))
                {
                    AddComponent(gameObject, require.Required);
                }
            }
            Component component = Attach(gameObject, type);
            if (component is Behaviour behaviour)
            {
                Awaken(behaviour);
            }
            return component;
        }

        private static Component Attach(GameObject gameObject, Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            if (component is Behaviour behaviour && !gameObject.isPrefab)
            {
                Behaviours.Add(behaviour);
            }
            return component;
        }

        /// <summary>
        /// Runs Awake once for a behaviour on an active object, unless a scene is being laid out.
        /// </summary>
        private static void Awaken(Behaviour behaviour)
        {
            if (deferredAwakes != null)
            {
                deferredAwakes.Add(behaviour);
                return;
            }
            GameObject gameObject = behaviour.gameObject;
            if (behaviour.hasAwoken || behaviour.isDestroyed || gameObject.isPrefab || !gameObject.activeInHierarchy)
            {
                return;
            }
            behaviour.hasAwoken = true;
            Send(behaviour, "Awake");
        }

        internal static void AwakenHierarchy(GameObject root)
        {
            foreach (Behaviour behaviour in Behaviours.Where(b => IsUnder(b.transform, root.transform)).ToList())
            {
                Awaken(behaviour);
            }
        }

        private static bool IsUnder(Transform transform, Transform root)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (ReferenceEquals(t, root))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lays out a registered scene: its objects are all made before any of them awakes.
        /// </summary>
        internal static void BuildScene(string sceneName)
        {
            ActiveScene = sceneName;
            deferredAwakes = new List<Behaviour>();
            try
            {
                Scenes[sceneName]();
            }
            finally
            {
                List<Behaviour> toAwaken = deferredAwakes;
                deferredAwakes = null;
                foreach (Behaviour behaviour in toAwaken)
                {
                    Awaken(behaviour);
                }
            }
        }

        internal static void MakePrefab(GameObject root)
        {
            foreach (Transform transform in Descendants(root.transform))
            {
                GameObject gameObject = transform.gameObject;
                gameObject.isPrefab = true;
                Objects.Remove(gameObject);
                foreach (Component component in gameObject.components)
                {
                    Behaviours.Remove(component as Behaviour);
                    deferredAwakes?.Remove(component as Behaviour);
                }
            }
        }

        private static List<Transform> Descendants(Transform root)
        {
            List<Transform> all = new List<Transform> { root };
            for (int i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].children);
            }
            return all;
        }

        internal static void LoadScene(string sceneName, AsyncOperation operation)
        {
            pendingScene = sceneName;
            pendingOperation = operation;
        }

        /// <summary>
        /// One frame: a pending scene load, trigger contacts, Start, Update, coroutines, then the
        /// destructions that are due.
        /// </summary>
        internal static void Step()
        {
            Frame++;
            Time.Advance();
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                AsyncOperation operation = pendingOperation;
                pendingScene = null;
                foreach (GameObject gameObject in Objects.Where(o => o.transform.parent is null && !o.isPersistent).ToList())
                {
                    DestroyNow(gameObject);
                }
                BuildScene(sceneName);
                operation.isDone = true;
            }
            Physics.DetectTriggers();
            foreach (Behaviour behaviour in Behaviours.ToList())
            {
                if (IsRunning(behaviour) && !behaviour.hasStarted)
                {
                    behaviour.hasStarted = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (Behaviour behaviour in Behaviours.ToList())
            {
                if (IsRunning(behaviour) && behaviour.hasStarted)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.lastFrame < Frame)
                {
                    Resume(coroutine);
                }
            }
            foreach ((Object target, float time) due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(due);
                DestroyNow(due.target);
            }
        }

        private static bool IsRunning(Behaviour behaviour)
        {
            return behaviour.hasAwoken && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        private static void Resume(Coroutine coroutine)
        {
            if (coroutine.owner.isDestroyed || !coroutine.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.lastFrame = Frame;
            bool goesOn = false;
            try
            {
                goesOn = coroutine.routine.MoveNext();
            }
            catch (Exception exception)
            {
                StandInHost.ReportException(exception);
            }
            if (!goesOn)
            {
                coroutines.Remove(coroutine);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (target is not null)
            {
                destroys.Add((target, Time.time + delay));
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.isDestroyed)
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                List<Transform> all = Descendants(gameObject.transform);
                foreach (Transform transform in all)
                {
                    foreach (Component component in transform.gameObject.components)
                    {
                        if (component is Behaviour behaviour && behaviour.hasAwoken)
                        {
                            Send(behaviour, "OnDestroy");
                        }
                    }
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                foreach (Transform transform in all)
                {
                    transform.gameObject.isDestroyed = true;
                    Objects.Remove(transform.gameObject);
                    foreach (Component component in transform.gameObject.components)
                    {
                        component.isDestroyed = true;
                        Behaviours.Remove(component as Behaviour);
                    }
                }
            }
            else if (target is Component component)
            {
                if (component is Behaviour behaviour && behaviour.hasAwoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                component.isDestroyed = true;
                component.gameObject.components.Remove(component);
                Behaviours.Remove(component as Behaviour);
            }
        }

        /// <summary>
        /// Copies a hierarchy with its serialized fields; references inside it point at the copy.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Behaviour> outerDeferred = deferredAwakes;
            deferredAwakes = new List<Behaviour>();
            GameObject copy = CloneObject(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && from is not Transform)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            List<Behaviour> toAwaken = deferredAwakes;
            deferredAwakes = outerDeferred;
            foreach (Behaviour behaviour in toAwaken)
            {
                Awaken(behaviour);
            }
            return (T)map[original];
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.isActive = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (source.transform is RectTransform rect)
            {
                ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.localPositionValue = source.transform.localPositionValue;
            copy.transform.localRotationValue = source.transform.localRotationValue;
            copy.transform.localScaleValue = source.transform.localScaleValue;
            foreach (Component component in source.components)
            {
                if (component is not Transform)
                {
                    Component clone = Attach(copy, component.GetType());
                    map[component] = clone;
                    if (clone is Behaviour behaviour)
                    {
                        deferredAwakes.Add(behaviour);
                    }
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneObject(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic ? !field.IsDefined(typeof(NonSerializedAttribute)) : field.IsDefined(typeof(SerializeField));
                    if (serialized && !field.IsInitOnly)
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object reference)
            {
                return map.TryGetValue(reference, out Object copy) ? copy : reference;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Calls a message method by name, whatever its access; an exception is printed and the
        /// frame goes on.
        /// </summary>
        internal static void Send(Behaviour behaviour, string message, params object[] arguments)
        {
            Call(behaviour, message, arguments, false);
        }

        internal static object Call(Behaviour behaviour, string methodName, object[] arguments, bool mustExist)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName);
                }
                methods[(type, methodName)] = method;
            }
            if (method == null)
            {
                if (mustExist)
                {
                    StandInHost.Print("Coroutine '" + methodName + "' couldn't be started!");
                }
                return null;
            }
            try
            {
                object[] passed = method.GetParameters().Length == 0 ? Array.Empty<object>() : arguments;
                return method.Invoke(behaviour, passed);
            }
            catch (TargetInvocationException exception)
            {
                StandInHost.ReportException(exception.InnerException);
                return null;
            }
        }
    }
}
