// Stand-in for Unity's Instantiate (Unity engine): copies a GameObject tree with its components' serialized fields;
// references inside the tree point into the copy, references outside it (assets, other objects) stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneCopier
    {
        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static Object Copy(Object original, Transform parent)
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            if (source == null)
            {
                // Only GameObjects and components can be copied here; Unity's Instantiate also
                // clones other engine objects, such as a Material.
                throw new NotSupportedException("Instantiate copies GameObjects and components only: " + original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, from.GetType(), map);
                }
            }
            copy.transform.SetParent(parent, false);
            PlayerLoop.Instantiated(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.layer = source.layer;
            copy.tag = source.tag;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component added = copy.Attach(component.GetType());
                    if (component is Behaviour behaviour)
                    {
                        ((Behaviour)added).enabled = behaviour.enabled;
                    }
                    map[component] = added;
                }
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && Array.IndexOf(engineBases, t) < 0 && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A delegate comes back as the same reference, so the original and the copy share it;
            // Unity does not serialize delegate fields, so its copy keeps whatever its own field
            // initializer gives.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is Delegate)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value.GetType().IsValueType || value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            // An object of any other type, such as a Dictionary, is shared between original and
            // copy; Unity skips such fields, leaving the copy's own initial value.
            return value;
        }
    }
}
