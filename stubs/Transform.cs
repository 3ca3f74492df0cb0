// Stand-in for Unity's Transform (UnityEngine): hierarchy links and local position/scale/angles, no rotation math.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>Parent-child links and placement of a GameObject.</summary>
public class Transform : Component
{
    internal Transform p;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Vector3 localEulerAngles;

    public Transform parent => p;
    public int childCount => children.Count;
    internal List<Transform> Siblings => p is null ? EngineLoop.roots : p.children;

    public Vector3 position
    {
        // World position here only adds local offsets up the parent chain and ignores parent scale
        // and rotation, which Unity applies.
        get { return p is null ? localPosition : p.position + localPosition; }
        set { localPosition = p is null ? value : value - p.position; }
    }

    public void SetParent(Transform p) => SetParent(p, true);

    public void SetParent(Transform p, bool worldPositionStays)
    {
        bool was = gameObject.activeInHierarchy;
        Vector3 pos = position;
        Link(p);
        if (worldPositionStays)
        {
            position = pos;
        }
        EngineLoop.Changed(gameObject, was);
    }

    internal void Link(Transform newParent)
    {
        Siblings.Remove(this);
        p = newParent;
        Siblings.Add(this);
    }

    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
        {
            t = t.children.Find(c => c.name == part);
            if (t is null)
            {
                return null;
            }
        }
        return t;
    }

    public Transform GetChild(int index) => children[index];

    public void SetSiblingIndex(int index)
    {
        List<Transform> s = Siblings;
        s.Remove(this);
        s.Insert(Math.Clamp(index, 0, s.Count), this);
    }
}
