using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 异步加载场景，完成后回调
/// </summary>
public class LoadLevelOperation : LoadOperationBase
{
    private AsyncOperation m_Request;
    private Action m_CallBack;

    public LoadLevelOperation(string LevelName, LoadSceneMode LoadMode, Action CallBack)
    {
        m_Request = SceneManager.LoadSceneAsync(LevelName, LoadMode);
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
            m_CallBack();
        }
        return true;
    }
}
