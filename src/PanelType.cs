/// <summary>
/// The panels under "Canvas"; each panel object is named after its value.
/// </summary>
public enum PanelType
{
    MainPanel,
    GamePanel,
    ClgResultPanel,
    BuyClgTimesPanel,
    LevelUpPanel,
    ShopPanel,
    UpgradeCarPanel,
    CurrencyPanel,
    FastSpeedPanel
}
