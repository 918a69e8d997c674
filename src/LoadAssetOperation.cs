using UnityEngine;

/// <summary>
/// 异步加载Asset，完成后把Asset交给回调
/// </summary>
public class LoadAssetOperation : LoadAssetOperationBase
{
    private AssetBundleRequest m_Request;
    private LoadFinishCallBack m_CallBack;

    public LoadAssetOperation(AssetBundleRequest Request, LoadFinishCallBack CallBack)
    {
        m_Request = Request;
        m_CallBack = CallBack;
    }

    public override bool IsDone()
    {
        if (!m_Request.isDone)
        {
            return false;
        }
        if (m_CallBack != null)
        {
            m_CallBack(m_Request.asset);
        }
        return true;
    }
}
