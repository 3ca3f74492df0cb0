/// <summary>
/// A row of Table/itemData.csv: an upgrade card. type 1 income, 2 discount; price in 10000 coins.
/// </summary>
public class itemData
{
    public int id;
    public int type;
    public int level;
    public int value;
    public float price;
    public string active;
}
