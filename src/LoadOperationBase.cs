/*
 * Lets an AsyncOperation run as a coroutine: MoveNext returns true, waiting a frame, until the
 * request is done, then runs the finish action and returns false, ending the coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 异步加载的进程，作为协程运行直到加载完成，然后调用完成处理
/// </summary>
public abstract class LoadOperationBase : IEnumerator
{
    private AsyncOperation m_Request;
    private Action m_Finish;

    protected LoadOperationBase(AsyncOperation Request, Action Finish)
    {
        m_Request = Request;
        m_Finish = Finish;
    }

    public object Current { get { return null; } }

    public bool MoveNext()
    {
        if (!m_Request.isDone)
        {
            return true;
        }
        if (m_Finish != null)
        {
            m_Finish();
        }
        return false;
    }

    public void Reset() { }
}
