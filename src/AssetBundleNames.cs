/// <summary>
/// 打包类。[索引使用本表下标]
/// gamedatas:游戏用序列化数据
/// textures:贴图
/// prefabs:Prefab等
/// sounds:声音
/// others:其他
/// </summary>

public enum AssetBundleNames
{
    gamedatas,
    textures,
    prefabs,
    sounds,
    others
}
