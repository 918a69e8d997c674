/*
 * Holds an AssetBundle in a public field and adds no logic.
 */
using UnityEngine;

/// <summary>
/// 已加载的AssetBundle
/// </summary>
public class LoadedAssetBundle
{
    public AssetBundle m_AssetBundle;

    public LoadedAssetBundle(AssetBundle AssetBundle)
    {
        m_AssetBundle = AssetBundle;
    }
}
