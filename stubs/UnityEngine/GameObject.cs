// Stand-in for UnityEngine.GameObject (Unity engine): components, active state, layer and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>
        /// Any int is kept here, unlike Unity, where a layer outside 0 to 31 is refused with an
        /// error.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is kept here, unlike Unity, where assigning a tag that is not defined in the
        /// project throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            PlayerLoop.Created(this);
            Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            Attach(transformType);
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(this, activeInHierarchy);
            }
        }

        internal Component Attach(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach(type);
            PlayerLoop.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c) && !c.isDestroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T && !c.isDestroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, true);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, false);
        }

        void SendMessage(string methodName, object value, bool noArgument)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour && !component.isDestroyed)
                {
                    received |= Invoke(component, methodName, value, noArgument);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        static bool Invoke(Component target, string methodName, object value, bool noArgument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            foreach (MethodInfo method in target.GetType().GetMethods(flags))
            {
                if (method.Name != methodName)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    return Call(method, target, null);
                }
                if (parameters.Length == 1 && !noArgument && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    return Call(method, target, new object[] { value });
                }
            }
            return false;
        }

        // As in Unity, an exception in the receiver is logged and the sender goes on.
        static bool Call(MethodInfo method, Component target, object[] arguments)
        {
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
