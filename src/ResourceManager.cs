using System;
using UnityEngine;

/// <summary>
/// Loads resources and hands them to a callback as args[0].
/// </summary>
public static class ResourceManager
{
    public static void LoadRes(string path, Action<object[]> callback)
    {
        callback(new object[] { Resources.Load(path) });
    }
}
