/// <summary>
/// 关卡名。LevelManager按此名加载关卡Prefab，下标即关卡序号(0-9)。
/// </summary>
public enum LevelName
{
    /// <summary>
    /// Members have no explicit values, so inserting or reordering members shifts every later
    /// level's index.
    /// </summary>
    Level1,
    Level2,
    Level3,
    Level4,
    Level5,
    Level6,
    Level7,
    Level8,
    Level9,
    Level10
}
