/*
 * Base for level panels. Init starts a 30 s rotating pointer whose completion ends the level
 * through TimeOver. Subclasses call Success or Failed, which clear that completion callback so the
 * timeout cannot also fire. Both block input with the loading background and open the result
 * window after a delay. Close hides the level and clears LevelManager's panels and popups and the
 * bag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡基类
/// </summary>
public class LevelBase : MonoBehaviour
{
    /// <summary>
    /// 关卡名
    /// </summary>
    public LevelName m_LevelName { get; private set; }

    /// <summary>
    /// 满屏缩放component
    /// </summary>
    public RectTransform[] m_FullScreenScaleTrans;

    /// <summary>
    /// 指针trans
    /// </summary>
    public RectTransform m_PointerTrans;

    /// <summary>
    /// 指针tweener
    /// </summary>
    private Tweener m_PointerTweener;

    public virtual void Init(LevelName LevelName)
    {
        m_LevelName = LevelName;
        //缩放
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
        {
            // Every listed transform gets the same full-screen scale from UIRoot.
            m_FullScreenScaleTrans[i].localScale = UIRoot.Instance.m_FullScreenScale;
        }

        // Rotates linearly to -180° over 30 s; FastBeyond360 keeps the target as given instead of
        // taking the shortest way round.
        m_PointerTweener = m_PointerTrans.DORotate(new Vector3(0, 0, -180), 30f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() =>
        {
            TimeOver();
        });
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public virtual void Open()
    {
        // Moves the level to the end of its siblings so it renders above them.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public virtual void Close()
    {
        gameObject.SetActive(false);
        LevelManager.Instance.CloseAllPanel();
        LevelManager.Instance.CloseAllPop();
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).ClearBag();
    }

    /// <summary>
    /// 关闭当前面板按钮
    /// </summary>
    public void Btn_ClosePanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        LevelManager.Instance.ClosePanel();
    }

    /// <summary>
    /// 跳转到某关卡
    /// </summary>
    /// <param name="Missionindex"></param>
    public void Btn_GoToMission(int Missionindex)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.GoTo(Missionindex);
    }

    /// <summary>
    /// 计时器到点结算
    /// </summary>
    public void TimeOver()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_timeOver);
        // Scaled time stops here, so the result window is scheduled with the real-time variant of
        // DelayStart.
        Time.timeScale = 0;
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        CoroutineManager.Instance.DelayStartRealTime(1f, () =>
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
        });
    }

    /// <summary>
    /// 通关失败
    /// </summary>
    public void Failed(float Time = 2f)
    {
        // Removing the completion callback stops TimeOver from firing later; the pointer tween
        // itself keeps running.
        m_PointerTweener.OnComplete(null);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // Inside Failed and Success the parameter Time shadows UnityEngine.Time and is the delay
        // in seconds.
        CoroutineManager.Instance.DelayStart(Time, () =>
       {
           WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
       });
    }

    /// <summary>
    /// 通关成功
    /// </summary>
    public void Success(float Time = 2f)
    {
        m_PointerTweener.OnComplete(null);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        CoroutineManager.Instance.DelayStart(Time, () =>
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success();
        });
    }
}
