/// <summary>
/// 物体的类型。
/// Normal：普通物体
/// Tip：提示物体
/// Combi：定型物体
/// Split：部分脱落物体
/// BagPop：背包槽
/// </summary>

public enum ItemType
{
    Normal,
    Tip,
    Combi,
    Split,
    BagPop
}
