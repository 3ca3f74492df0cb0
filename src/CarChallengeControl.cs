/*
 * Drives the car challenge's lighting and weather. InitLight must run first: it spawns two
 * headlight instances and caches the camera background colour that every restore path reuses.
 * ChangeWeather is the central switch. It stops any weather sound, then pairs a lighting call with
 * UpdateWeather to show one effect object or none. NormalModelWeather picks the weather from the
 * level number, cycling through four types on every fifth level from 30 up. Lighting changes come
 * in tweened one-second forms and instant forms, and all of them set the directional light black
 * for night and white for day.
 */
using DG.Tweening;
using UnityEngine;

public class CarChallengeControl : MonoBehaviour
{
    public Light dirLight;
    public Camera cam;
    public Transform frontLight1Parent, frontLight2Parent;//车灯预设位置
    public Transform light1, light2;// 实际车灯
    public GameObject lightPrefab;
    public GameObject[] weatherObjs;
    /// <summary>
    /// Flipped only by the parameterless SetLightState; the other lighting methods leave it
    /// unchanged.
    /// </summary>
    bool lightState;
    Color camColor;
    /// <summary>
    /// Weather index last chosen by NormalModelWeather; it starts at 0 and stays within 1 to 4 once
    /// advanced.
    /// </summary>
    int weatherTimes;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void InitLight(Transform carlight)
    {
        // Removes the headlights of a previous car so repeated calls leave a single pair;
        // DestroyImmediate frees them before the new ones are created.
        if (light1 != null)
        {
            DestroyImmediate(light1.gameObject);
        }
        if (light2 != null)
        {
            DestroyImmediate(light2.gameObject);
        }
        camColor = cam.backgroundColor;
        frontLight1Parent = carlight.Find("Front1");
        frontLight2Parent = carlight.Find("Front2");
        // Spawned under the Front1 and Front2 anchors with worldPositionStays false, so each takes
        // its anchor's pose; SetParent then moves them under the car's parent while keeping that
        // world pose, and they start hidden.
        light1 = Instantiate(lightPrefab, frontLight1Parent,false).transform;
        light2 = Instantiate(lightPrefab, frontLight2Parent,false).transform;

        light1.SetParent(carlight.parent);
        light2.SetParent(carlight.parent);
        light1.gameObject.SetActive(false);
        light2.gameObject.SetActive(false);
    }
    public void UpdateCamColor()
    {
        cam.backgroundColor = camColor;
    }
    /// <summary>
    /// 更新天气
    /// </summary>
    public void UpdateWeather(int id,bool isAllClose=false)
    {
        if (isAllClose)
        {
            for (int a = 0; a < weatherObjs.Length; a++)
            {
                weatherObjs[a].SetActive(false);
            }
            return;
        }
        // Only the object at index id is shown; an id outside the array hides every object.
        for (int a = 0; a < weatherObjs.Length; a++)
        {
            if(a==id)
            {
                weatherObjs[a].SetActive(true);
            }
            else
            {
                weatherObjs[a].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 设置灯光状态
    /// </summary>
    public void SetLightState(bool lightstate)
    {
        if (lightstate)
        {
            dirLight.DOColor(Color.black, 1);
            // DOTween's camera DOColor fades the background colour, and the headlights switch only
            // after this one-second fade completes.
            cam.DOColor(Color.black, 1).OnComplete(()=>
            {
                light1.gameObject.SetActive(lightstate);
                light2.gameObject.SetActive(lightstate);
            }) ;
           
        }
        else
        {
			dirLight.DOColor(Color.white, 1);
            cam.DOColor(camColor, 1).OnComplete(() =>
            {
                 light1.gameObject.SetActive(lightstate);
                light2.gameObject.SetActive(lightstate);
            });
        }
    }
    public void SetLight(bool lightstate)
    {
        // Only the turn-off case acts, so passing true changes nothing; the headlights are
        // null-checked so this also works before InitLight has run.
        if (!lightstate)
        {
            dirLight.DOColor(Color.white, 1).OnComplete(() =>
            {
                if(light1!=null)
                light1.gameObject.SetActive(lightstate);
                if(light2!=null)
                light2.gameObject.SetActive(lightstate);
                UpdateCamColor();
            });
            
        }
    }
    public void SetLightNoTweener(bool state)
    {
        // Instant counterpart of SetLightState(bool); turning on leaves the camera background
        // unchanged.
        if (state)
        {
            dirLight.color = Color.black;
        }
        else
        {
            dirLight.color = Color.white;
            cam.backgroundColor = camColor;
        }
        if (light1 != null)
            light1.gameObject.SetActive(state);
        if (light2 != null)
            light2.gameObject.SetActive(state);
    }
    public void SetLightState()
    {
        // Flips the stored flag and applies it instantly to the headlights, the directional light
        // and the camera background.
        lightState = !lightState;
        light1.gameObject.SetActive(lightState);
        light2.gameObject.SetActive(lightState);
        if (lightState)
        {
            dirLight.color = Color.black;
            cam.backgroundColor = Color.black;
        }
        else
        {
            dirLight.color = Color.white;
            cam.backgroundColor = camColor;
        }
    }
    public int NormalModelWeather(int levelid)
    {
        // Example: the first qualifying level, say 35, advances weatherTimes from 0 to 1, and the
        // fifth qualifying level takes it from 4 to 5, which wraps to 1. Levels below 30 or not
        // divisible by 5 return 0 with all effects hidden.
        if(levelid>=30)
        {
            if(levelid%5==0)
            {
                weatherTimes++;
                if(weatherTimes>4)
                {
                    weatherTimes = 1;
                }
                ChangeWeather((WeatherType)weatherTimes);
                return weatherTimes;
            }
            else
            {
                ChangeWeather(WeatherType.normal);
                UpdateWeather(0,true);
                return 0;
            }
        }
        
        else
        {
            ChangeWeather(WeatherType.normal);
            UpdateWeather(0, true);
            return 0;
        }
    }
    public void ChangeWeather(WeatherType weathertype)
    {
        // Stopping first ensures only the new weather's sound plays; rain, snow and wind show
        // effect objects 0, 1 and 2.
        SoundControl.Instance.StopWeatherBG();
        switch (weathertype)
        {
            case WeatherType.normal:SetLight(false);UpdateWeather(0,true);break;
            case WeatherType.night:SetLightState(true);UpdateWeather(0, true); break;
            case WeatherType.rain:SoundControl.Instance.PlaySoundWeatherBG("sound_water",1); SetLight(false); UpdateWeather(0, false); break;
            case WeatherType.snow: SoundControl.Instance.PlaySoundWeatherBG("sound_wind", 1); SetLight(false); UpdateWeather(1, false); break;
            case WeatherType.wind: SoundControl.Instance.PlaySoundWeatherBG("sound_wind", 1); SetLight(false); UpdateWeather(2, false); break;
            default:break;
        }
    }
}
