using UnityEngine;

/// <summary>
/// The game's entry point: opens the main screen and ends a drive.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public static EventDispatcher EventDispatcher;

    public MapCreater mapCreater;
    public float GameTimer;
    /// <summary>
    /// Qualifying level results, for the interstitial cadence.
    /// </summary>
    public int GameTimes;
    public GameModel gameModel;

    void Awake()
    {
        Instance = this;
        EventDispatcher = new EventDispatcher();
        EventDispatcher.AddEventListener<double>("event_updatecoin", UIManager.Instance.UpdateCoin);
    }

    void Start()
    {
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
    }

    public void AdObjActive(GameObject adObj)
    {
        adObj.SetActive(true);
    }

    /// <summary>
    /// The endless drive shows its result; a failed level goes back to the main screen.
    /// </summary>
    public void GameOver()
    {
        if (gameModel == GameModel.Infinite)
        {
            ((ClgResultPanel)UIManager.Instance.GetPanel(PanelType.ClgResultPanel)).ChallengeEnd();
            return;
        }
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        EndLessMapCreater.Instance.carChallenge.SetLightNoTweener(false);
        EndLessMapCreater.Instance.carChallenge.UpdateWeather(0, true);
        SoundControl.Instance.StopWeatherBG();
    }
}
