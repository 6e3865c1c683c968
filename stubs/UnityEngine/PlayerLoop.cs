// Stand-in for Unity's player loop (Unity engine): the scene's objects, their messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), coroutines and deferred Destroy. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly HashSet<GameObject> assets = new HashSet<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading = true;

        // The root objects of the scene, in the order they were made.
        public static IEnumerable<GameObject> Roots
        {
            get { return sceneObjects.FindAll(g => g.transform.parent == null); }
        }

        internal static List<T> FindAll<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in sceneObjects)
            {
                found.AddRange(gameObject.GetComponents<T>());
            }
            return found;
        }

        internal static void Created(GameObject gameObject)
        {
            sceneObjects.Add(gameObject);
        }

        // Takes a tree out of the scene: a prefab, which only Instantiate copies.
        public static void MakeAsset(GameObject prefab)
        {
            foreach (Transform part in prefab.GetComponentsInChildren<Transform>(true))
            {
                sceneObjects.Remove(part.gameObject);
                assets.Add(part.gameObject);
            }
        }

        internal static bool IsAsset(GameObject gameObject)
        {
            return assets.Contains(gameObject);
        }

        // The scene is built: Awake and OnEnable for each active object, as a loaded scene gets them.
        public static void LoadScene()
        {
            loading = false;
            foreach (GameObject gameObject in sceneObjects.ToArray())
            {
                if (gameObject.activeInHierarchy && !gameObject.isDestroyed)
                {
                    foreach (Component component in gameObject.components.ToArray())
                    {
                        Wake(component);
                    }
                }
            }
        }

        internal static void Added(Component component)
        {
            if (!loading && !IsAsset(component.gameObject) && component.gameObject.activeInHierarchy)
            {
                Wake(component);
            }
        }

        internal static void Instantiated(GameObject copy)
        {
            if (!loading && copy.activeInHierarchy)
            {
                ActiveChanged(copy, true);
            }
        }

        static void Wake(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.awoken && !behaviour.isDestroyed)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "OnEnable");
                }
            }
        }

        internal static void ActiveChanged(GameObject gameObject, bool nowActive)
        {
            if (loading || IsAsset(gameObject) || gameObject.isDestroyed)
            {
                return;
            }
            if (nowActive)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.awoken && behaviour.enabled)
                    {
                        Send(behaviour, "OnEnable");
                    }
                    else
                    {
                        Wake(component);
                    }
                }
            }
            else
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.awoken && behaviour.enabled)
                    {
                        StopCoroutines(behaviour, c => true);
                        Send(behaviour, "OnDisable");
                    }
                }
            }
            foreach (Transform child in gameObject.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!loading && behaviour is MonoBehaviour script && script.awoken && behaviour.gameObject.activeInHierarchy)
            {
                Send(script, behaviour.enabled ? "OnEnable" : "OnDisable");
            }
        }

        // One frame: Start where due, Update, coroutines, LateUpdate, end-of-frame coroutines, then Destroy.
        public static void Frame(float deltaTime)
        {
            // Time advances by the deltaTime the host passes in, not by measured real time as in
            // Unity.
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.awoken && behaviour.isActiveAndEnabled && !behaviour.isDestroyed)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Each(behaviours, "Update");
            StepCoroutines(false);
            Each(behaviours, "LateUpdate");
            StepCoroutines(true);
            Input.EndFrame();
            foreach (Object obj in toDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in sceneObjects.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            return behaviours;
        }

        static void Each(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.isDestroyed)
                {
                    Send(behaviour, message);
                }
            }
        }

        // Ends the program: OnApplicationQuit for every script, then an empty scene.
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "OnApplicationQuit");
            }
            sceneObjects.Clear();
            assets.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            loading = true;
            Time.frameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.Clear();
            PlayerPrefs.Clear();
            EventSystems.EventSystem.current = null;
            Vectrosity.VectorLine.Clear();
            SFB.StandaloneFileBrowser.answers.Clear();
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = Message(behaviour.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, null);
                // Any message that returns IEnumerator becomes a coroutine here, while Unity
                // allows this for Start but logs an error for an Update that does it.
                if (result is IEnumerator routine)
                {
                    StartCoroutine(behaviour, routine, null);
                }
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }

        static MethodInfo Message(Type type, string message)
        {
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            return method;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            if (Run(coroutine, false))
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == owner && match(coroutine))
                {
                    coroutine.finished = true;
                    coroutines.Remove(coroutine);
                }
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.finished && coroutine.IsReady(endOfFrame) && !Run(coroutine, endOfFrame))
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        static bool Run(Coroutine coroutine, bool endOfFrame)
        {
            try
            {
                return coroutine.Step(endOfFrame);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                coroutine.finished = true;
                return false;
            }
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    ActiveChanged(gameObject, false);
                }
                foreach (Transform part in gameObject.GetComponentsInChildren<Transform>(true))
                {
                    foreach (Component component in part.gameObject.components.ToArray())
                    {
                        Gone(component);
                    }
                    part.gameObject.isDestroyed = true;
                    sceneObjects.Remove(part.gameObject);
                }
                gameObject.transform.SetParent(null, false);
            }
            else if (obj is Transform transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject " + transform.name + " instead.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && behaviour.isActiveAndEnabled)
                {
                    StopCoroutines(behaviour, c => true);
                    Send(behaviour, "OnDisable");
                }
                Gone(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        static void Gone(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.awoken)
            {
                StopCoroutines(behaviour, c => true);
                Send(behaviour, "OnDestroy");
            }
            component.isDestroyed = true;
        }
    }
}
