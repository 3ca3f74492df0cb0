/// <summary>
/// The level drive or the endless challenge drive.
/// </summary>
public enum GameModel
{
    LevelModel,
    Infinite
}
