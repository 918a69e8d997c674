using UnityEngine;

/// <summary>
/// 面板基类
/// </summary>
public class PanelBase : MonoBehaviour
{
    /// <summary>
    /// 开关时的背景效果是否要变暗
    /// </summary>
    public bool[] m_IsDrakOpenClose = new bool[2];

    public virtual void Btn_Open()
    {
        LevelManager.Instance.OpenPanel(this);
    }

    public virtual void Init() { }

    /// <summary>
    /// 打开面板
    /// </summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
