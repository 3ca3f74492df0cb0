// Stand-in for Unity's player loop (UnityEngine): life-cycle calls, coroutines, tweens and destroys, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine;

/// <summary>Drives the scene: the host calls RunFrame once per frame and UnloadScene between scenes.</summary>
public static class EngineLoop
{
    internal static List<Transform> roots = new List<Transform>();
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static List<Coroutine> routines = new List<Coroutine>();
    internal static List<(Object obj, double due)> pending = new List<(Object, double)>();
    internal static double now, unscaledNow;
    internal const double Eps = 1e-5;
    static long frame;
    static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    public static void RunFrame(float seconds)
    {
        Time.unscaledDeltaTime = seconds;
        Time.deltaTime = seconds * Time.timeScale;
        frame++;
        now += Time.deltaTime;
        unscaledNow += seconds;
        behaviours.RemoveAll(b => b.destroyed);
        MonoBehaviour[] list = behaviours.ToArray();
        foreach (MonoBehaviour b in list)
        {
            if (!b.started && b.awoken && Live(b))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator e)
                {
                    b.StartCoroutine(e);
                }
            }
        }
        foreach (MonoBehaviour b in list)
        {
            if (b.started && Live(b))
            {
                Call(b, "Update");
            }
        }
        foreach (Coroutine c in routines.ToArray())
        {
            if (!c.done && c.frame < frame && now + Eps >= c.due)
            {
                Step(c);
            }
        }
        Tween.Advance();
        List<(Object obj, double due)> due = pending.FindAll(d => d.due <= now + Eps);
        pending.RemoveAll(d => d.due <= now + Eps);
        due.ForEach(d => Kill(d.obj));
    }

    public static void UnloadScene()
    {
        foreach (Transform t in roots.ToArray())
        {
            Kill(t.gameObject);
        }
        behaviours.Clear();
        routines.Clear();
        pending.Clear();
        Tween.all.Clear();
        Time.timeScale = 1;
    }

    static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

    static object Call(MonoBehaviour b, string name)
    {
        Type type = b.GetType();
        if (!methods.TryGetValue((type, name), out MethodInfo m))
        {
            for (Type t = type; m == null && t != null; t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            methods[(type, name)] = m;
        }
        return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    internal static void Wake(MonoBehaviour m)
    {
        if (!m.awoken)
        {
            m.awoken = true;
            Call(m, "Awake");
        }
        if (m.enabled && m.gameObject.activeInHierarchy)
        {
            Call(m, "OnEnable");
        }
    }

    internal static void Changed(GameObject g, bool was)
    {
        bool on = g.activeInHierarchy;
        if (on && !was)
        {
            Activate(g);
        }
        if (was && !on)
        {
            // Going inactive only ends the object's coroutines; no OnDisable is called, while
            // Unity calls OnDisable on each enabled script under the object.
            Prune();
        }
    }

    internal static void Activate(GameObject g)
    {
        foreach (Component c in g.comps.ToArray())
        {
            if (c is MonoBehaviour m && !m.destroyed && g.activeInHierarchy)
            {
                Wake(m);
            }
        }
        foreach (Transform t in g.transform.children.ToArray())
        {
            if (t.gameObject.activeInHierarchy)
            {
                Activate(t.gameObject);
            }
        }
    }

    static void Prune()
    {
        foreach (Coroutine c in routines)
        {
            c.done |= c.owner.destroyed || !c.owner.gameObject.activeInHierarchy;
        }
        routines.RemoveAll(c => c.done);
    }

    internal static void Step(Coroutine c)
    {
        c.done |= !c.e.MoveNext();
        c.frame = frame;
        // Any yielded value other than WaitForSeconds, a nested coroutine included, resumes next
        // frame; Unity waits for a yielded coroutine to finish.
        c.due = c.e.Current is WaitForSeconds w ? now + w.seconds : 0;
        routines.RemoveAll(r => r.done);
    }

    internal static void Kill(Object o)
    {
        if (o == null)
        {
            return;
        }
        if (o is GameObject g)
        {
            foreach (Transform t in g.transform.children.ToArray())
            {
                Kill(t.gameObject);
            }
            g.transform.Siblings.Remove(g.transform);
            g.comps.ForEach(c => c.destroyed = true);
        }
        else if (o is Component c)
        {
            c.go.comps.Remove(c);
        }
        // No OnDestroy is called on the destroyed scripts, unlike Unity.
        o.destroyed = true;
        Prune();
    }

    internal static IEnumerable<Transform> Active(List<Transform> list)
    {
        foreach (Transform t in list.ToArray())
        {
            if (t.gameObject.active && !t.destroyed)
            {
                yield return t;
                foreach (Transform c in Active(t.children))
                {
                    yield return c;
                }
            }
        }
    }
}
