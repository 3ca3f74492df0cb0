using UnityEngine;

/// <summary>
/// The car: speeds up while the screen is pressed, slows down when released, and crashes over the
/// road's speed limit.
/// </summary>
public class CarController : MonoBehaviour
{
    const float acceleration = 10f;
    const float friction = 5f;

    /// <summary>
    /// Holds the headlight anchors "Front1" and "Front2".
    /// </summary>
    public Transform carLight;
    public float roadMaxSpeed;
    public float speed;
    bool isRun;

    public void InfiniteGameReady(roadData data)
    {
        CarStop();
        roadMaxSpeed = data.speedmax;
    }

    public void CarStart()
    {
        speed = 0;
        isRun = true;
    }

    public void CarStop()
    {
        speed = 0;
        isRun = false;
    }

    void Update()
    {
        if (!isRun)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            speed += acceleration * Time.deltaTime;
        }
        else
        {
            speed = Mathf.Max(0, speed - friction * Time.deltaTime);
        }
        transform.position += new Vector3(0, 0, speed * Time.deltaTime);
        if (speed > roadMaxSpeed)
        {
            CarStop();
            ((GamePanel)UIManager.Instance.GetPanel(PanelType.GamePanel)).DisplayContinuePanel();
        }
    }
}
