using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cars of the CheDataObj asset, one CSV row each: id, Name, SpritePath, coinPrice, diamondPrice.
/// </summary>
public class SlotManager
{
    static SlotManager _instance;
    public static SlotManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SlotManager();
            }
            return _instance;
        }
    }

    public List<CarItem> carItems = new List<CarItem>();

    SlotManager()
    {
        foreach (string line in Resources.Load<CheDataObj>("CheDataObj").carData.Split('\n'))
        {
            string[] values = line.Trim().Split(',');
            CarItem car = new CarItem();
            car.id = int.Parse(values[0]);
            car.Name = values[1];
            car.SpritePath = values[2];
            car.coinPrice = long.Parse(values[3]);
            car.diamondPrice = int.Parse(values[4]);
            carItems.Add(car);
        }
    }

    /// <summary>
    /// null when there is no car of that id.
    /// </summary>
    public CarItem GetCarItemById(int id)
    {
        return carItems.Find(car => car.id == id);
    }
}
