/// <summary>
/// One car of the car data; its id is its level.
/// </summary>
public class CarItem
{
    public int id;
    public string Name;
    public string SpritePath;
    public long coinPrice;
    public int diamondPrice;
}
