using UnityEngine;

/// <summary>
/// Keeps the camera behind the car.
/// </summary>
public class GameCameraFllow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 3, -6);

    public void Init()
    {
        transform.position = target.position + offset;
    }

    void Update()
    {
        Init();
    }
}
