/// <summary>
/// A row of Table/roadData.csv: a road's length, its speed limit and, as a level, its diamond reward.
/// </summary>
public class roadData
{
    public int id;
    public float length;
    public float speedmax;
    public int diamonds;
}
