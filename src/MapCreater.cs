/*
 * Runs a level drive. CreateMap replaces the road, places the car, camera, lights and weather,
 * hides the main panel and enters the game panel, leaving the car stopped until SureCarStart.
 * Update then waits for the car to reach finishPos and hands over to the result panel once.
 */
using UnityEngine;

/// <summary>
/// Builds the current level's road, starts the car on it and sees the finish reached.
/// </summary>
public class MapCreater : MonoBehaviour
{
    GameObject road;
    Vector3 finishPos;
    CarController car;
    bool isRun;

    public void CreateMap()
    {
        GameController.Instance.gameModel = GameModel.LevelModel;
        // A level past the table's rows drives on its last row.
        roadData data = Table<roadData>.Find(GameData.Instance.currentLevelID);
        if (data == null)
        {
            data = Table<roadData>.Rows[Table<roadData>.Rows.Count - 1];
        }
        EndLessMapCreater creater = EndLessMapCreater.Instance;
        // Removing the old road first also clears isRun, so replaying a level leaves only one
        // road.
        DestroyRoad();
        road = Instantiate(creater.prefab, transform);
        road.transform.position = creater.startPos;
        finishPos = creater.startPos + new Vector3(0, 0, data.length);

        // The scene build leaves the car root inactive; a level switches it on here.
        creater.carRoot.SetActive(true);
        creater.carRoot.transform.position = creater.startPos;
        // The camera snaps after the car moves, so it starts at the car's new position.
        creater.carCam.Init();
        car = creater.carRoot.GetComponent<CarController>();
        car.InfiniteGameReady(data);
        creater.carChallenge.InitLight(car.carLight);
        creater.carChallenge.NormalModelWeather(GameData.Instance.currentLevelID);

        GamePanel gamePanel = (GamePanel)UIManager.Instance.GetPanel(PanelType.GamePanel);
        gamePanel.InitGrogress(creater.startPos, finishPos, car.transform, GameModel.LevelModel);
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).mainCG.alpha = 0;
        gamePanel.OnEnter();
        isRun = true;
    }

    public void SureCarStart()
    {
        car.CarStart();
    }

    /// <summary>
    /// After a crash: the countdown again, then the mode's SureCarStart.
    /// </summary>
    public void ContinueGame()
    {
        ((GamePanel)UIManager.Instance.GetPanel(PanelType.GamePanel)).StartTimer();
    }

    public void DestroyRoad()
    {
        if (road != null)
        {
            Destroy(road);
        }
        isRun = false;
    }

    void Update()
    {
        // Because isRun is false until CreateMap sets car, the null car is never read before then.
        if (isRun && car.transform.position.z >= finishPos.z)
        {
            // Clearing isRun first makes sure the finish is handled only once.
            isRun = false;
            car.CarStop();
            UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
            ((ClgResultPanel)UIManager.Instance.GetPanel(PanelType.ClgResultPanel)).ChallengeSuccess();
        }
    }
}
