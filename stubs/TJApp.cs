// Stand-in for the stats SDK's TJApp: only the build's channel name, read from the TJAPP_CHANNEL setting.
using System;

/// <summary>Build channel ("oppo", "vivo", "4399", ...); tests may assign it.</summary>
public static class TJApp
{
    public static string channel = Environment.GetEnvironmentVariable("TJAPP_CHANNEL") ?? "";
}
