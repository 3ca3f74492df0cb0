// Stand-in for Unity's math and time helpers (UnityEngine): Time, Mathf, Random, Vector3, Color, Debug.
using System;

namespace UnityEngine;

/// <summary>Frame timing, set by EngineLoop.RunFrame.</summary>
public static class Time
{
    /// <summary>
    /// RunFrame sets this to seconds times timeScale without a cap; Unity caps deltaTime at
    /// Time.maximumDeltaTime.
    /// </summary>
    public static float deltaTime;
    public static float unscaledDeltaTime;
    public static float timeScale = 1;
}

/// <summary>Float math helpers.</summary>
public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Max(float a, float b) => a > b ? a : b;
}

/// <summary>Random numbers.</summary>
public static class Random
{
    static System.Random rng = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
}

/// <summary>3D vector.</summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

/// <summary>RGBA color with 0-1 components.</summary>
public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b) : this(r, g, b, 1)
    {
    }

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color black => new Color(0, 0, 0);
    public static Color white => new Color(1, 1, 1);

    /// <summary>
    /// Compares the four components exactly; Unity's Color equality also treats colors within a
    /// tiny distance as equal.
    /// </summary>
    public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
    public static bool operator !=(Color x, Color y) => !(x == y);

    public override bool Equals(object other) => other is Color c && this == c;
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);
}

/// <summary>Console logging.</summary>
public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}
