// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>Base of all engine objects; a destroyed object compares equal to null.</summary>
public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false);

    public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false);

    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Cloner.Clone(original, parent, worldPositionStays);

    public static void Destroy(Object obj) => Destroy(obj, 0);

    public static void Destroy(Object obj, float t)
    {
        if (obj != null)
        {
            EngineLoop.pending.Add((obj, EngineLoop.now + t));
        }
    }

    public static void DestroyImmediate(Object obj) => EngineLoop.Kill(obj);

    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

    public override int GetHashCode() => base.GetHashCode();
}

/// <summary>A scene object: a name, a Transform, components and an active flag.</summary>
public class GameObject : Object
{
    internal List<Component> comps = new List<Component>();
    internal bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = Attach(new Transform());
        EngineLoop.roots.Add(transform);
    }

    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => !destroyed && active && (transform.p is null || transform.p.gameObject.activeInHierarchy);

    internal T Attach<T>(T c) where T : Component
    {
        c.go = this;
        comps.Add(c);
        if (c is MonoBehaviour m)
        {
            EngineLoop.behaviours.Add(m);
        }
        return c;
    }

    public T AddComponent<T>() where T : Component
    {
        T c = Attach((T)Activator.CreateInstance(typeof(T), true));
        if (c is MonoBehaviour m && activeInHierarchy)
        {
            EngineLoop.Wake(m);
        }
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (active != value)
        {
            bool was = activeInHierarchy;
            active = value;
            EngineLoop.Changed(this, was);
        }
    }

    public static GameObject Find(string name)
    {
        string[] parts = name.Split('/');
        foreach (Transform t in EngineLoop.Active(EngineLoop.roots))
        {
            Transform p = t;
            int i = parts.Length - 1;
            while (i >= 0 && p is not null && p.name == parts[i])
            {
                p = p.p;
                i--;
            }
            if (i < 0)
            {
                return t.gameObject;
            }
        }
        return null;
    }
}

/// <summary>A part attached to a GameObject.</summary>
public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.transform;

    public override string name { get => go.name; set => go.name = value; }

    public T GetComponent<T>() => go.GetComponent<T>();
}

/// <summary>A component that can be enabled or disabled.</summary>
public class Behaviour : Component
{
    /// <summary>
    /// A plain field here, so setting it calls neither OnEnable nor OnDisable, unlike Unity's
    /// enabled property.
    /// </summary>
    public bool enabled = true;
}

/// <summary>Base of game scripts: life-cycle methods are found by name, plus coroutines.</summary>
public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine { owner = this, e = routine };
        EngineLoop.routines.Add(c);
        // Starts even on an inactive object; Unity refuses there with an error.
        EngineLoop.Step(c);
        return c;
    }

    public void StopCoroutine(IEnumerator routine)
    {
        foreach (Coroutine c in EngineLoop.routines)
        {
            c.done |= ReferenceEquals(c.owner, this) && c.e == routine;
        }
        EngineLoop.routines.RemoveAll(c => c.done);
    }
}

/// <summary>Plain data asset base.</summary>
public class ScriptableObject : Object
{
}

/// <summary>Handle of a running coroutine.</summary>
public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator e;
    internal bool done;
    internal long frame;
    internal double due;
}

/// <summary>Yield instruction: resume after some seconds of scaled time.</summary>
public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}
