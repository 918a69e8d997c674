/*
 * Runs an asset-bundle request as a coroutine, then hands the loaded asset to the callback if one
 * was given.
 */
using UnityEngine;

/// <summary>
/// 异步加载Asset，完成后把Asset交给回调
/// </summary>
public class LoadAssetOperation : LoadAssetOperationBase
{
    public LoadAssetOperation(AssetBundleRequest Request, LoadFinishCallBack CallBack)
        : base(Request, () =>
        {
            if (CallBack != null)
            {
                CallBack(Request.asset);
            }
        })
    {
    }
}
