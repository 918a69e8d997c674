/*
 * Base behaviour for the game's UI windows. Init records the window's name and applies UIRoot's
 * full-screen size and scale to the listed RectTransforms. Open shows the window and Close hides
 * it. Subclasses override these and call the base version first.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public Depth m_Depth;
    public WindowName m_WindowName { get; private set; }
    public RectTransform[] m_FullScreenSizeTrans;
    public RectTransform[] m_FullScreenScaleTrans;

    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++)
        {
            m_FullScreenSizeTrans[i].sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
        {
            m_FullScreenScaleTrans[i].localScale = UIRoot.Instance.m_FullScreenScale;
        }
    }

    public virtual void Open()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        // Moving the window to the end of its sibling list draws it over the other windows under
        // the same parent, even if it was already active.
        transform.SetAsLastSibling();
    }

    public virtual void Close()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 关闭窗口的按钮事件
    /// </summary>
    public void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Close();
    }
}

public enum Depth
{
    Down,
    Mid,
    Top
}
