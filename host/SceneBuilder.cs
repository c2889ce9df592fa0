/*
 * Builds GameObjects and their components in code. Every component made through Add is recorded,
 * so FillAll can later give each empty serialized field a generated value. Fill walks a script's
 * class chain up to the first engine or library type. It fills GameObject, Transform and Component
 * fields with new child nodes named after the field, fills Sprite fields with a Sprite of that
 * name, and builds arrays whose length comes from the size table. Components made while filling
 * are recorded too, so one FillAll also fills the objects it creates.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds objects in code as a scene file lays them out. Fill() plays the editor's part for the
/// fields a designer drags in: each empty GameObject/Component field gets a child named after the
/// field, each sprite a blank placeholder, each array the size the code indexes.
/// </summary>
public class SceneBuilder
{
    /// <summary>
    /// Every component added through Add, including those made by Make while FillAll runs.
    /// </summary>
    readonly List<Component> _made = new List<Component>();
    /// <summary>
    /// Array length per field name. An array field with no entry stays empty.
    /// </summary>
    readonly Dictionary<string, int> _sizes;

    /// <summary>Fields ("Type.field") that this scene leaves empty.</summary>
    public readonly HashSet<string> Skip = new HashSet<string>();

    public SceneBuilder(Dictionary<string, int> sizes)
    {
        _sizes = sizes;
    }

    public static GameObject Node(string name, Transform parent, bool active = true)
    {
        // Every node gets a RectTransform, which lets callers cast its transform to RectTransform.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent);
            // SetParent keeps the world position, so the local position is reset to place the
            // child at its parent's origin.
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    public static GameObject Node(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        GameObject go = Node(name, parent, active);
        go.transform.localPosition = localPosition;
        return go;
    }

    public T Add<T>(GameObject go) where T : Component
    {
        return (T)Add(go, typeof(T));
    }

    Component Add(GameObject go, Type type)
    {
        Component c = go.AddComponent(type);
        _made.Add(c);
        // What a scene's object carries beside these scripts.
        if ((c is UIBackground || c is UIScaler || c is UIImageFade) && go.GetComponent<Image>() == null)
        {
            // An Image is added only when the object has none, so a later explicit Image is not
            // duplicated.
            go.AddComponent<Image>();
        }
        if (c is UIImageFade)
        {
            ((UIImageFade)c).image = go.GetComponent<Image>();
        }
        return c;
    }

    public T Child<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Add<T>(Node(name, parent, active));
    }

    /// <summary>Fills the empty serialized fields of every script added so far, and of the new ones.</summary>
    public void FillAll()
    {
        // An index loop is used because Fill appends to _made while the loop runs; the new
        // components are reached before the loop ends.
        for (int i = 0; i < _made.Count; i++)
        {
            Fill(_made[i]);
        }
    }

    /// <summary>
    /// Fill stops at these namespaces, so the fields of engine and library base classes are never
    /// filled.
    /// </summary>
    static bool IsEngine(Type t)
    {
        return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro" || t.Namespace == "PathologicalGames" || t.Namespace == "Quabetec");
    }

    void Fill(Component c)
    {
        for (Type t = c.GetType(); t != null && !IsEngine(t); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field is filled only if it is serialized (public or [SerializeField]), is not
                // [HideInInspector], and its "Type.field" key, such as "UIManager.mainPanel", is
                // not listed in Skip.
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(HideInInspector)) || Skip.Contains(t.Name + "." + f.Name))
                {
                    continue;
                }
                object value = f.GetValue(c);
                Array array = value as Array;
                // Unity objects are tested with UnityEngine.Object's own != operator. A non-null
                // array of length zero is still filled; any other non-null value is kept as it is.
                if (value is UnityEngine.Object ? (UnityEngine.Object)value != null : value != null && (array == null || array.Length > 0))
                {
                    continue;
                }
                // Make returns null for types it cannot build, which leaves the field untouched.
                object made = Make(f.FieldType, f.Name, c.transform);
                if (made != null)
                {
                    f.SetValue(c, made);
                }
            }
        }
    }

    object Make(Type type, string name, Transform parent)
    {
        if (type == typeof(GameObject))
        {
            return Node(name, parent);
        }
        if (type == typeof(Sprite))
        {
            return new Sprite(name);
        }
        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            return Node(name, parent).transform;
        }
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            // Abstract component types cannot be added, so their fields stay null.
            return Add(Node(name, parent), type);
        }
        int size;
        // Elements are named after the field with their index: "attrBars" with size 3 gives
        // attrBars0, attrBars1 and attrBars2. An element type that Make cannot build leaves null
        // entries.
        if (type.IsArray && _sizes.TryGetValue(name, out size))
        {
            Array array = Array.CreateInstance(type.GetElementType(), size);
            for (int i = 0; i < size; i++)
            {
                array.SetValue(Make(type.GetElementType(), name + i, parent), i);
            }
            return array;
        }
        return null;
    }
}
