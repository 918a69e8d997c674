using System.Collections;

/// <summary>
/// 异步加载的进程，作为协程运行直到加载完成
/// </summary>
public abstract class LoadOperationBase : IEnumerator
{
    public object Current { get { return null; } }

    public bool MoveNext() { return !IsDone(); }

    public void Reset() { }

    /// <summary>
    /// 是否加载完成
    /// </summary>
    public abstract bool IsDone();
}
