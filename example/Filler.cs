using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// What a Unity scene holds in the scripts' serialized fields: each unset field gets a placeholder of its type,
// following the tables of Scene. A component gets a child object named after the field (made once, so that
// fields of one name on one object share it), an array the length of its row, a piece of art a blank asset.
public static class Filler
{
    /// <summary>
    /// Cap on nesting: scripts and data classes can refer to each other, so recursion stops here
    /// and deeper lists and data keep the value they had.
    /// </summary>
    const int maxDepth = 10;

    // A script's fields; those of a script with a panel go under the panel.
    public static void Fill(Component component, int depth = 0)
    {
        GameObject holder = component.gameObject;
        if (Scene.Panels.TryGetValue(component.GetType(), out string panel))
        {
            // Child reuses an existing child of that name, so every script with this panel shares
            // one object.
            holder = Child(holder, panel, null);
        }
        // Wrapped in Lazy only to match the recursive overload, whose holders may be made on first
        // use; this one already exists.
        Fill(component, new Lazy<GameObject>(holder), depth);
    }

    // A prefab: an object out of the scene, with its components filled; only Instantiate copies it.
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = new GameObject(name, components);
        foreach (Component component in prefab.GetComponents<MonoBehaviour>())
        {
            Fill(component);
        }
        PlayerLoop.MakeAsset(prefab);
        return prefab;
    }

    static void Fill(object owner, Lazy<GameObject> holder, int depth)
    {
        // Walks from the script's own type up through its bases, stopping at the first type
        // outside the project's assembly, so Unity's own fields are never set. DeclaredOnly plus
        // the walk reaches private fields of base classes.
        for (Type type = owner.GetType(); type != null && type.Assembly == typeof(ProjectController).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!IsSerialized(field) || field.IsDefined(typeof(HideInInspector), true))
                {
                    continue;
                }
                // Keyed by the declaring type, so an inherited field is looked up under its base
                // class's name, not the script's.
                string key = type.Name + "." + field.Name;
                if (Scene.Values.TryGetValue(key, out Func<object> value))
                {
                    // A row in Scene.Values overrides any value already set; Convert turns a found
                    // GameObject into the field's component or transform.
                    field.SetValue(owner, Convert(value(), field.FieldType));
                }
                else if (!Scene.Empty.Contains(key))
                {
                    // The current value goes in so that Make can keep it.
                    object made = Make(field.FieldType, key, field.Name, field.GetValue(owner), holder, depth);
                    field.SetValue(owner, made);
                }
            }
        }
    }

    static bool IsSerialized(FieldInfo field)
    {
        // Unity serializes neither readonly fields nor [NonSerialized] ones, and non-public fields
        // only with [SerializeField].
        return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
    }

    // The field's value as a scene holds it; a value already set stays.
    static object Make(Type type, string key, string name, object value, Lazy<GameObject> holder, int depth)
    {
        if (type == typeof(string))
        {
            return value ?? "";
        }
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            // Arrays of arrays and generic reference elements are left as they stand, as are lists
            // past the depth cap.
            if (element.IsArray || (element.IsGenericType && !element.IsValueType) || depth >= maxDepth)
            {
                return value;
            }
            IList list = (IList)value;
            if (list == null || list.Count == 0)
            {
                // A key with no row leaves length at 0, giving an empty array or list.
                Scene.Lengths.TryGetValue(key, out int length);
                list = type.IsArray ? Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(type);
                // An array comes with default slots already; a list starts empty, so it gets one
                // slot per element before the loop fills them.
                for (int i = 0; !type.IsArray && i < length; i++)
                {
                    list.Add(element.IsValueType ? Activator.CreateInstance(element) : null);
                }
            }
            // The field's child is made only if some element needs a holder; the element type
            // decides whether it gets a RectTransform.
            Lazy<GameObject> container = new Lazy<GameObject>(() => Child(holder.Value, name, element));
            for (int i = 0; i < list.Count; i++)
            {
                // Elements keep the field's key and are named by index, so their children are "0",
                // "1" and so on under the field's child.
                list[i] = Make(element, key, i.ToString(), list[i], container, depth + 1);
            }
            return list;
        }
        // Only null references go on; set values and all value types stay as they are.
        if (value != null || type.IsValueType)
        {
            return value;
        }
        if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
        {
            return Reference(type, key, name, holder, depth);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return Art(type, name);
        }
        if (type == typeof(AnimationCurve))
        {
            return new AnimationCurve();
        }
        // Only the project's own [Serializable] classes are built, with non-public constructors
        // allowed; their children go under a child named after the field.
        if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(ProjectController).Assembly && depth < maxDepth)
        {
            object data = Activator.CreateInstance(type, true);
            Fill(data, new Lazy<GameObject>(() => Child(holder.Value, name, null)), depth + 1);
            return data;
        }
        return null;
    }

    // A component or object: the one a row of Scene.References points at, a script beside the field's own, the
    // scene's one script of that type, or the holder's child of the field's name.
    static object Reference(Type type, string key, string name, Lazy<GameObject> holder, int depth)
    {
        // The full "Type.field" key is tried before the bare field name, so a keyed row wins.
        if (Scene.References.TryGetValue(key, out string path) || Scene.References.TryGetValue(name, out path))
        {
            return Convert(Scene.Find(path), type);
        }
        // A script is looked for first on the holder, then among the scene's registered scripts.
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && (holder.Value.GetComponent(type) ?? (Scene.Scripts.TryGetValue(type, out MonoBehaviour script) ? script : null)) is Component found)
        {
            return found;
        }
        // A child of this name already under the holder is reused, so fields of one name share it.
        GameObject child = Child(holder.Value, name, type);
        Component component = type == typeof(GameObject) ? null : child.GetComponent(type);
        // A reused child that already has the component is neither given companions nor filled
        // again.
        if (type != typeof(GameObject) && component == null)
        {
            component = child.AddComponent(type);
            if (Scene.Companions.TryGetValue(type, out Type companion))
            {
                child.AddComponent(companion);
            }
            if (component is Renderer renderer)
            {
                renderer.sharedMaterial = (Material)Art(typeof(Material), name);
            }
            if (component is MonoBehaviour && depth < maxDepth)
            {
                // A new script is filled one level deeper; at the cap its fields stay unset.
                Fill(component, depth + 1);
            }
        }
        return Convert(child, type);
    }

    // The holder's child of that name, made if missing; one for UI has a RectTransform.
    static GameObject Child(GameObject holder, string name, Type type)
    {
        // A field named like the holder itself resolves to the holder.
        GameObject existing = Scene.Child(holder.transform, name) ?? (holder.name == name ? holder : null);
        if (existing != null)
        {
            return existing;
        }
        // Anything under a RectTransform, or holding a UI type, gets a RectTransform so UI
        // components can sit on it.
        bool ui = holder.transform is RectTransform || (type != null && (typeof(RectTransform).IsAssignableFrom(type) || typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type) || typeof(ScrollRect).IsAssignableFrom(type)));
        GameObject made = new GameObject(name, ui ? typeof(RectTransform) : typeof(Transform));
        // false keeps the new child's local position, rotation and scale at their defaults under
        // the holder.
        made.transform.SetParent(holder.transform, false);
        return made;
    }

    // Missing art: a blank asset named after its field.
    static UnityEngine.Object Art(Type type, string name)
    {
        // Textures get a 2×2 Texture2D; other types use their parameterless constructor,
        // non-public allowed.
        UnityEngine.Object art = typeof(Texture).IsAssignableFrom(type) ? new Texture2D(2, 2) : (UnityEngine.Object)Activator.CreateInstance(type, true);
        art.name = name;
        return art;
    }

    // An object, or objects, as the field's type holds them: the object, its transform or its component.
    public static object Convert(object value, Type type)
    {
        if (value is GameObject gameObject && type != typeof(GameObject))
        {
            // A Transform field takes the object's transform; any other type is GetComponent, null
            // when the object lacks it.
            return typeof(Transform).IsAssignableFrom(type) ? gameObject.transform : gameObject.GetComponent(type);
        }
        if (value is GameObject[] objects && type != typeof(GameObject[]))
        {
            // Each object is converted in turn to the array's element type.
            Array array = Array.CreateInstance(type.GetElementType(), objects.Length);
            for (int i = 0; i < objects.Length; i++)
            {
                array.SetValue(Convert(objects[i], type.GetElementType()), i);
            }
            return array;
        }
        return value;
    }
}
