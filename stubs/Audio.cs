// Stand-in for Unity's audio (UnityEngine): AudioClip from a WAV header and an AudioSource that prints what it plays.
using System;

namespace UnityEngine;

/// <summary>A sound asset; only its length is known.</summary>
public class AudioClip : Object
{
    public float length;
}

/// <summary>Plays a clip: prints a "[sound]" line and reports isPlaying for clip.length unscaled seconds.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    public float pitch = 1;
    public bool loop;
    bool playing;
    double end;

    public bool isPlaying => playing && (loop || EngineLoop.unscaledNow + EngineLoop.Eps < end);

    public void Play()
    {
        if (clip == null)
        {
            return;
        }
        Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
        playing = true;
        end = EngineLoop.unscaledNow + clip.length;
    }

    public void Stop() => playing = false;
}
