// Stand-in for Unity's Object.Instantiate (UnityEngine): copies a hierarchy with its components and remaps inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

/// <summary>Copies GameObject hierarchies for Object.Instantiate.</summary>
internal static class Cloner
{
    internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
    {
        GameObject src = original as GameObject ?? (original as Component).gameObject;
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject root = Copy(src, map);
        foreach (KeyValuePair<object, object> kv in map)
        {
            if (kv.Key is Component c)
            {
                Fields(c, (Component)kv.Value, map);
            }
        }
        root.name = src.name + "(Clone)";
        root.active = false;
        if (worldPositionStays)
        {
            root.transform.localPosition = src.transform.position;
        }
        root.transform.SetParent(parent, worldPositionStays);
        root.active = src.active;
        if (root.activeInHierarchy)
        {
            EngineLoop.Activate(root);
        }
        return (T)map[original];
    }

    static GameObject Copy(GameObject s, Dictionary<object, object> map)
    {
        GameObject g = new GameObject(s.name) { active = s.active };
        EngineLoop.roots.Remove(g.transform);
        map[s] = g;
        map[s.transform] = g.transform;
        foreach (Component c in s.comps)
        {
            if (c is not Transform)
            {
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
        }
        foreach (Transform t in s.transform.children)
        {
            Copy(t.gameObject, map).transform.Link(g.transform);
        }
        return g;
    }

    static void Fields(Component s, Component d, Dictionary<object, object> map)
    {
        for (Type t = s.GetType(); t != typeof(Component); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Copies public fields and every field declared in game scripts, private ones
                // included; Unity copies only serialized fields, so a private field without
                // SerializeField keeps its initializer there but takes the source's value here.
                if (f.IsPublic || t.Assembly != typeof(Object).Assembly)
                {
                    f.SetValue(d, Map(f.GetValue(s), map));
                }
            }
        }
    }

    static object Map(object v, Dictionary<object, object> map)
    {
        if (v is Object && map.TryGetValue(v, out object r))
        {
            return r;
        }
        if (v is UnityEvent e)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(e.GetType());
            foreach (UnityAction a in e.list)
            {
                // Listeners added at runtime are copied and rebound to the clone; Unity carries
                // over only persistent listeners.
                copy.list.Add(a.Target is Object && map.TryGetValue(a.Target, out object o) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), o, a.Method) : a);
            }
            return copy;
        }
        Type ty = v?.GetType();
        Type et = ty == null ? null : ty.IsArray ? ty.GetElementType() : ty.IsGenericType && ty.GetGenericTypeDefinition() == typeof(List<>) ? ty.GetGenericArguments()[0] : null;
        if (et != null && typeof(Object).IsAssignableFrom(et))
        {
            IList list = v is Array arr ? (IList)arr.Clone() : (IList)Activator.CreateInstance(ty, v);
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = Map(list[i], map);
            }
            return list;
        }
        return v;
    }
}
