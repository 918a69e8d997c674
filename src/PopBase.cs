/*
 * Base for popups: Btn_Open and Btn_Close hand the popup to LevelManager, which in turn calls Open
 * and Close. Open brings the popup to the front before showing it.
 */
using UnityEngine;

/// <summary>
/// 弹窗基类
/// </summary>
public class PopBase : MonoBehaviour
{
    public virtual void Init(params object[] parameters) { }

    public virtual void Btn_Open() { LevelManager.Instance.OpenPop(this); }

    public virtual void Btn_Close() { LevelManager.Instance.ClosePop(); }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    public virtual void Open()
    {
        // Being last among its siblings makes the popup render above them.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
