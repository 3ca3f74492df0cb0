/*
 * Drives the in-race HUD. On enter it runs a three-step countdown, then tells the level or endless
 * map creator to start the car and begins showing progress each frame. While active, Update adds
 * frame time to the controller's GameTimer. Once the race has started it shows progress as a
 * percentage toward the finish in level mode, or as a formatted distance otherwise. InitGrogress
 * must supply start, finish, car and mode before the countdown ends, because Timer reads them
 * then. DisplayContinuePanel opens a three-second continue window; if no ad-backed continue
 * arrives, the panel exits and the controller ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePanel : BasePanel
{

    /// <summary>
    /// Filled lazily from GameController.Instance on first access through GameContrl.
    /// </summary>
    private GameController gameController;
    public GameController GameContrl
    {
        get
        {
            if (gameController == null)
            {
                gameController = GameController.Instance;
            }
            return gameController;
        }
    }

    public Text TimerTxt;

    public GameObject continuePanel;
    public Image continueTimerImg;
    public Text continueTimerTxt;
    public Button continueBtn;

    /// <summary>
    /// Set true by the ad reward callback and checked when the continue countdown ends, to decide
    /// whether to end the game.
    /// </summary>
    private bool isContinue = false;
    private bool isContinueTimer = false;
    /// <summary>
    /// Kept so the ad callback can stop this exact countdown run.
    /// </summary>
    private IEnumerator continueTimer;

    private bool isTimer = false;

    public Text grogressTxt;
    public Vector3 startPos;
    public Vector3 finishPos;
    public Transform carTrans;
    Vector3 carDeltaPos;

    /// <summary>
    /// Manhattan length (|x| + |z|) from start to finish, computed when the countdown ends in level
    /// mode.
    /// </summary>
    private float totalGrogress;

    private bool isGameStart = false;

    private GameModel gameModel;
    public float roadLength;
    void Awake()
    {
    }
    public override void OnEnter()
    {
        base.OnEnter();
        SoundControl.Instance.StopBG();
        gameObject.SetActive(true);
        StartTimer();
        // The race clock starts accumulating now, during the countdown, not when the car starts.
        isTimer = true;
        grogressTxt.text = string.Empty;
        MrAdManager.LevelStart("level" + GameData.Instance.currentLevelID.ToString());
    }

    public override void OnExit()
    {
        base.OnExit();
        gameObject.SetActive(false);
        continuePanel.SetActive(false);
        isTimer = false;
        isGameStart = false;
        grogressTxt.text = string.Empty;
    }

    void Update()
    {
        if (isTimer)
        {
            GameTimer();
        }
        if (isGameStart)
        {
            GameProgress();
        }
    }

    private void GameProgress()
    {
        // Progress uses only x and z and ignores height. For example, an offset of (30, 5, -10)
        // with totalGrogress 80 gives (30 + 10) / 80 = 0.5, shown as "50%". The clamp holds any
        // overshoot at 100%.
        carDeltaPos = carTrans.position - startPos;
        if (gameModel == GameModel.LevelModel)
        {
            grogressTxt.text = (Mathf.Clamp((Mathf.Abs(carDeltaPos.x) + Mathf.Abs(carDeltaPos.z)) / totalGrogress, 0, 1) * 100).ToString("f0") + "%";
        }
        else
        {
            // Endless mode has no finish, so the distance travelled is shown instead.
            grogressTxt.text = NumToString(Mathf.Abs(carDeltaPos.x) + Mathf.Abs(carDeltaPos.z));
        }
    }
    private string NumToString(float roadlength){
        // Besides formatting, this stores the latest distance in the public roadLength field.
        roadLength = roadlength;
        return MyExtension.DistanceToString(roadlength);
    }

    private void GameTimer()
    {
        // Uses scaled frame time, so setting Time.timeScale to 0 also stops the race clock.
        GameContrl.GameTimer += Time.deltaTime;
    }

    public void InitGrogress(Vector3 startpos, Vector3 finishpos, Transform car, GameModel gamemodel)
    {
        grogressTxt.text = string.Empty;
        startPos = startpos;
        finishPos = finishpos;
        carTrans = car;
        gameModel = gamemodel;
    }



    public void StartTimer()
    {
        StartCoroutine(Timer());
    }


    IEnumerator Timer()
    {
        TimerTxt.transform.localScale = Vector3.one;
        // Shows 3, 2, 1 at 0.55 s intervals, so the car starts about 1.65 s after entering.
        for (int i = 3; i > 0; i--)
        {
            TimerAnim(i.ToString());

            yield return new WaitForSeconds(0.55f);
        }
        TimerTxt.enabled = false;
        // Progress display begins only here, after the car has been told to start.
        if (gameModel == GameModel.LevelModel)
        {
            GameController.Instance.mapCreater.SureCarStart();
            MrAdManager.Instance.ShowBanner();
            isGameStart = true;

            Vector3 deltaroad = finishPos - startPos;
            totalGrogress = Mathf.Abs(deltaroad.x) + Mathf.Abs(deltaroad.z);
        }
        else
        {
            EndLessMapCreater.Instance.SureCarStart();
            isGameStart = true;

        }

    }

    private void TimerAnim(string time)
    {
        SoundControl.Instance.PlaySound("Start01", 1f);
        if (!TimerTxt.enabled)
        {
            TimerTxt.enabled = true;
        }
        TimerTxt.text = time;
        // Pulses up to 1.3 over 0.2 s and back over 0.2 s, finishing within the 0.55 s tick.
        TimerTxt.transform.DOScale(1.3f, 0.2f).OnComplete(() =>
        {
            TimerTxt.transform.DOScale(1f, 0.2f);
        });
    }

    public void DisplayContinuePanel()
    {
        isContinueTimer = true;
        isContinue = false;
        continuePanel.SetActive(true);
        // Storing the iterator lets ContinueBtnClick stop this particular run.
        continueTimer = ContinueTimer();
        StartCoroutine(continueTimer);
    }

    IEnumerator ContinueTimer()
    {
        // Progress updates stop while the player decides.
        isGameStart = false;
        grogressTxt.text = string.Empty;
        continueTimerImg.fillAmount = 1;
        // The fill drains linearly over 3 s, matching the three one-second ticks below.
        continueTimerImg.DOFillAmount(0, 3).SetEase(Ease.Linear);
        for (int i = 3; i > 0; i--)
        {
            ContinueTimerAnim(i.ToString());
            yield return new WaitForSeconds(1f);
        }
        // Without an accepted continue, the panel closes and the controller ends the game.
        if (!isContinue)
        {
            isContinueTimer = false;
            OnExit();
            GameController.Instance.GameOver();
        }
    }

    private void ContinueTimerAnim(string time)
    {
        if (!continueTimerTxt.enabled)
        {
            continueTimerTxt.enabled = true;
        }
        continueTimerTxt.text = time;
    }

    public void ContinueBtnClick()
    {
        // Freezing timeScale also pauses the continue countdown, because WaitForSeconds and the
        // fill tween both run on scaled time.
        Time.timeScale = 0f;
        MrAdManager.Instance.ShowIncent(() =>
        {
            // The first callback cancels the countdown, resumes the map and hides the continue
            // panel. The second callback restores the normal time scale.
            StopCoroutine(continueTimer);
            isContinue = true;
            GameController.Instance.mapCreater.ContinueGame();
            continuePanel.gameObject.SetActive(false);
            MrAdManager.Event ("restart", "", "");
        },()=>
        {
            Time.timeScale = 1f;
        }, true);
    }
}
