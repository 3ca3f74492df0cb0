/*
 * Plays sound effects, background music and a weather loop by adding a new AudioSource component
 * to this GameObject for each sound. Clips are loaded by name from "Sounds/" through
 * ResourceManager callbacks. One-shot sources are tracked in a list, and Update destroys each one
 * once it stops playing. The two looping layers are each held in a single field and are replaced,
 * not stacked. A SoundOpen value of 1 skips all playback.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    static SoundControl _instance;

    /// <summary>
    /// Found lazily on the GameObject named "Scripts", then cached.
    /// </summary>
    public static SoundControl Instance
    {
        get
        {
            if (_instance==null)
            {
                _instance = GameObject.Find("Scripts").GetComponent<SoundControl>();
            }
            return _instance;
        }
    }

    
    /// <summary>
    /// One-shot sources only; the BG and WeatherBG loops are not listed, so Update never removes
    /// them.
    /// </summary>
    List<AudioSource> audioSources=new List<AudioSource>();
    AudioSource BG;
    AudioSource needToDestroy;

    AudioSource WeatherBG;
    public void PlaySound(string s,float _pitch =1f)
    {
        if (GameData.SoundOpen == 1)
        {
            return;
        }

        ResourceManager.LoadRes("Sounds/" + s, (object[] args) =>
        {
            AudioClip clip = args[0] as AudioClip;
            // A new component per call lets sounds overlap; each is cleaned up by Update after it
            // finishes.
            AudioSource audioSource= this.gameObject.AddComponent<AudioSource>();
            audioSources.Add(audioSource);
            audioSource.clip = clip;
            audioSource.volume = 0.5f;
            audioSource.pitch = _pitch;
            audioSource.Play();
        });
    }
    public void PlaySoundUI(string s,float _pitch =1f)
    {
        if (GameData.SoundOpen == 1)
        {
            return;
        }

        // UI sounds are also suppressed while the main panel's canvas group is fully transparent.
        if (((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).mainCG.alpha==0)
        {
            return;
        }
        ResourceManager.LoadRes("Sounds/" + s, (object[] args) =>
        {
            AudioClip clip = args[0] as AudioClip;
            AudioSource audioSource= this.gameObject.AddComponent<AudioSource>();
            audioSources.Add(audioSource);
            audioSource.clip = clip;
            audioSource.volume = 0.5f;
            audioSource.pitch = _pitch;
            audioSource.Play();
        });
    }

    public void StopSound(string s)
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            // Matches by clip name; stopped sources are then destroyed by the next Update because
            // they are no longer playing.
            if (audioSources[i].clip.name.Equals(s))
            {
                audioSources[i].Stop();
            }
        }
    }
    public void PlaySoundBG(string s, float _pitch = 1f)
    {
        if (GameData.SoundOpen == 1)
        {
            return;
        }
        if (BG != null)
        {
            StopBG();
        }
        
        ResourceManager.LoadRes("Sounds/" + s, (object[] args) =>
        {
            AudioClip clip = args[0] as AudioClip;
            // Stopping again inside the callback means a request made while an earlier load was
            // pending replaces the earlier loop instead of adding a second one.
            StopBG();
            BG = this.gameObject.AddComponent<AudioSource>();
            BG.loop = true;
            BG.clip = clip;
            BG.pitch = _pitch;
            BG.Play();
        });
    }

    /// <summary>
    /// The default pitch is 0, unlike the other methods, which default to 1.
    /// </summary>
    public void SetBGPitch(float _pitch = 0f)
    {
        if (BG == null)
        {
            return;
        }
        BG.pitch = _pitch;
    }

    public void StopBG()
    {
        Destroy(BG);
    }
    void Update()
    {
        // Iterates backwards so that removing an entry does not skip the next one.
        for (int i = audioSources.Count - 1; i >= 0; i--)
        {
            needToDestroy = audioSources[i];

            if (!needToDestroy.isPlaying)
            {
                audioSources.Remove(needToDestroy);
                Destroy(needToDestroy);
            }
        }
    }

    public void PlaySoundWeatherBG(string s, float _pitch = 1f)
    {
        if (GameData.SoundOpen == 1)
        {
            return;
        }
        // Same two-step stop as the background loop: once now and once when the clip arrives.
        StopWeatherBG();
        ResourceManager.LoadRes("Sounds/" + s, (object[] args) =>
        {
            AudioClip clip = args[0] as AudioClip;
            StopWeatherBG();
            WeatherBG = this.gameObject.AddComponent<AudioSource>();
            WeatherBG.loop = true;
            WeatherBG.clip = clip;
            WeatherBG.pitch = _pitch;
            WeatherBG.Play();
        });
    }

    public void StopWeatherBG()
    {
        if (WeatherBG != null)
        {
            Destroy(WeatherBG);
        }
    }
}
