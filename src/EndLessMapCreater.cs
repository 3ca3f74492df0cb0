/*
 * Builds an endless road by chaining map units spawned from a prefab. CreateMap tears down any old
 * units, spawns three new ones with each starting where the previous one ends, and readies the car
 * on the first unit's road data. Each time the car passes a unit's remove trigger,
 * PassRemoveTrigger destroys the unit stored on the previous pass and appends a new one ahead.
 * UpdateWeather alternates between refreshing the second unit's environment under normal weather
 * and picking a random weather type.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndLessMapCreater : MonoBehaviour
{
    static EndLessMapCreater _instance;
    public static EndLessMapCreater Instance
    {
        get
        {
            if (_instance == null)
            {
                // Looked up once by object name and cached in the static field.
                _instance = GameObject.Find("EndLessMapCreater").GetComponent<EndLessMapCreater>();
            }
            return _instance;
        }
    }
    public GameObject prefab;
    public List<EndLessMapUnit> mapRoot;
    public List<GameObject> coins;
    public List<GameObject> objs;
    public int MapIndex;

    public Vector3 startPos;

    public GameObject carRoot;
    public GameCameraFllow carCam;
    public CarChallengeControl carChallenge;

    private CarController car;

    public void CreatNext()
    {
        if (mapRoot == null)
            mapRoot = new List<EndLessMapUnit>();
        // The first unit starts at the origin, and each later unit starts at the previous unit's
        // mapEndPos. The index passed to Init is the count before adding, so the first three units
        // get 0, 1 and 2.
        Vector3 endpos = Vector3.zero;
        if (mapRoot.Count != 0)
            endpos = mapRoot[mapRoot.Count - 1].mapEndPos;
        GameObject obj = Instantiate(prefab, this.transform);
        EndLessMapUnit mapunit = obj.AddComponent<EndLessMapUnit>();
        mapunit.Init(mapRoot.Count, endpos);
        mapRoot.Add(mapunit);

            
    }
    int roadTimes;
    EndLessMapUnit needremove;
    public void PassRemoveTrigger(EndLessMapUnit _needremove)
    {
        
        // Removal lags by one trigger. The unit passed now is only stored, and it is destroyed on
        // the next call, so the unit just passed stays in place until another trigger is reached.
        if (needremove != null)
        {
            needremove.DestroyRoads();
            mapRoot.Remove(needremove);
        }
        needremove = _needremove;
        CreatNext();

        // After the removal, index 0 is the oldest remaining unit, and its speedmax becomes the
        // car's speed cap.
        car.roadMaxSpeed = mapRoot[0].m_roadData.speedmax;
    }

    public decimal getCoin;
    public decimal getDiamond;
    public void CreateMap()
    {
        this.getCoin = 0;
        this.getDiamond = 0;
        if (mapRoot != null)
        {
            for (int i = 0; i < mapRoot.Count; i++)
            {
                mapRoot[i].DestroyRoads();
            }
            mapRoot.Clear();
        }
        CreatNext();
        CreatNext();
        CreatNext();
        StartCoroutine( DelayShow());

        carRoot.SetActive(true);
        carRoot.transform.position = startPos;
        carCam.Init();
        car = carRoot.GetComponent<CarController>();
        // This relies on the CreatNext calls above having filled mapRoot[0].
        car.InfiniteGameReady(mapRoot[0].m_roadData);

        ((GamePanel)UIManager.Instance.GetPanel(PanelType.GamePanel)).InitGrogress(startPos, Vector3.zero, carRoot.transform, GameModel.Infinite);
    }
    IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(0.1f);
        carRoot.gameObject.SetActive(true);
    }
    public void SureCarStart()
    {
        if (car != null)
        {
            car.CarStart();
        }
    }
    public void DestroyCoinObj()
    {
        if (mapRoot != null)
        {
            for (int i = 0; i < mapRoot.Count; i++)
            {
                mapRoot[i].DestroyRoads();
            }
            mapRoot.Clear();
        }
    }

    public void UpdateWeather()
    {
        roadTimes++;
        // Calls are counted in pairs. Every second call resets the counter and picks a random
        // weather; Random.Range with ints excludes its maximum, so the value is 1 to 4. Other
        // calls use mapRoot[1], so at least two units must exist.
        if (roadTimes >= 2)
        {
            roadTimes = 0;
            carChallenge.ChangeWeather((WeatherType)UnityEngine.Random.Range(1, 5));
        }
        else
        {
            mapRoot[1].ChangeEnvironment();
            carChallenge.ChangeWeather(WeatherType.normal);
            carChallenge.UpdateWeather(0,true);
        }
    }
    void ChangeWeather(WeatherType weathertype)
    {
        // Any previous weather sound is stopped first. Rain, snow and wind then start their own
        // sound and pass modes 0, 1 and 2 with false, while normal and night pass 0 with true.
        SoundControl.Instance.StopWeatherBG();
        switch (weathertype)
        {
            case WeatherType.normal:
                carChallenge.SetLight(false);
                carChallenge.UpdateWeather(0, true);
                break;
            case WeatherType.night:
                carChallenge.SetLightState(true);
                carChallenge.UpdateWeather(0, true);
                break;
            case WeatherType.rain:
                SoundControl.Instance.PlaySoundWeatherBG("sound_water", 1f);
                carChallenge.SetLight(false);
                carChallenge.UpdateWeather(0, false);
                break;
            case WeatherType.snow:
                SoundControl.Instance.PlaySoundWeatherBG("sound_wind", 1f);
                carChallenge.SetLight(false);
                carChallenge.UpdateWeather(1, false);
                break;
            case WeatherType.wind:
                SoundControl.Instance.PlaySoundWeatherBG("sound_wind", 1f);
                carChallenge.SetLight(false);
                carChallenge.UpdateWeather(2, false);
                break;
        }
    }
}
