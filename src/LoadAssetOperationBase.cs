/*
 * Adds no behaviour: its constructor passes the request and finish action straight to the base.
 */
using System;
using UnityEngine;

/// <summary>
/// 异步加载Asset的进程，作为协程运行直到加载完成
/// </summary>
public abstract class LoadAssetOperationBase : LoadOperationBase
{
    protected LoadAssetOperationBase(AsyncOperation Request, Action Finish) : base(Request, Finish) { }
}
