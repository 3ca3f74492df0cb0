using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One segment of the endless road: a random road row, its coins and diamonds, and its scenery.
/// </summary>
public class EndLessMapUnit : MonoBehaviour
{
    const float coinSpace = 20f;
    const int coinValue = 10;

    public roadData m_roadData;
    public Vector3 mapEndPos;
    Vector3 startPos;
    List<GameObject> coinObjs = new List<GameObject>();
    List<GameObject> diamondObjs = new List<GameObject>();
    GameObject scenery;
    bool passed;

    public void Init(int index, Vector3 _startPos)
    {
        name = "road" + index;
        startPos = _startPos;
        transform.position = startPos;
        List<roadData> rows = Table<roadData>.Rows;
        m_roadData = rows[Random.Range(0, rows.Count)];
        mapEndPos = startPos + new Vector3(0, 0, m_roadData.length);

        // A coin every 20 m, now and then a diamond in its place.
        EndLessMapCreater creater = EndLessMapCreater.Instance;
        for (float z = coinSpace; z < m_roadData.length; z += coinSpace)
        {
            bool diamond = Random.Range(0, 10) == 0;
            GameObject obj = Instantiate(creater.coins[diamond ? 1 : 0], transform);
            obj.transform.localPosition = new Vector3(0, 0, z);
            (diamond ? diamondObjs : coinObjs).Add(obj);
        }
        scenery = Instantiate(creater.objs[creater.MapIndex], transform);
    }

    void Update()
    {
        EndLessMapCreater creater = EndLessMapCreater.Instance;
        float carZ = creater.carRoot.transform.position.z;
        int coins = PickUp(coinObjs, carZ);
        creater.getCoin += coins * (decimal)(coinValue * (1 + BuyCarManager.Instance.income));
        creater.getDiamond += PickUp(diamondObjs, carZ);
        if (!passed && carZ >= (startPos.z + mapEndPos.z) / 2)
        {
            passed = true;
            creater.PassRemoveTrigger(this);
            creater.UpdateWeather();
        }
    }

    /// <summary>
    /// Removes what the car has reached and gives how many there were.
    /// </summary>
    int PickUp(List<GameObject> objs, float carZ)
    {
        int count = 0;
        for (int i = objs.Count - 1; i >= 0; i--)
        {
            if (objs[i].transform.position.z <= carZ)
            {
                Destroy(objs[i]);
                objs.RemoveAt(i);
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Swaps the scenery for the next of the creater's objs.
    /// </summary>
    public void ChangeEnvironment()
    {
        EndLessMapCreater creater = EndLessMapCreater.Instance;
        creater.MapIndex = (creater.MapIndex + 1) % creater.objs.Count;
        Destroy(scenery);
        scenery = Instantiate(creater.objs[creater.MapIndex], transform);
    }

    public void DestroyRoads()
    {
        Destroy(gameObject);
    }
}
