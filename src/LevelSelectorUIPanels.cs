/// <summary>
/// The map's popups, of which LevelSelectUIManager shows one at a time. GIFTCIRCLE is the daily gift
/// circle, which blocks the map until it is collected.
/// </summary>
public enum LevelSelectorUIPanels
{
    NONE, MARKET, PURCHASEGEM, PURCHASELIFE, DOUBLEYOURGIFT, CONFIRMLEVELENTRANCE, NOTENOUGHSTARS, RATEUS, PARKOURLEVEL, GIFTCIRCLE
}
