/*
 * Loading starts at construction; iterating only waits for completion, then runs the callback.
 */
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// 异步加载场景，完成后回调
/// </summary>
public class LoadLevelOperation : LoadOperationBase
{
    public LoadLevelOperation(string LevelName, LoadSceneMode LoadMode, Action CallBack)
        : base(SceneManager.LoadSceneAsync(LevelName, LoadMode), CallBack)
    {
    }
}
