/*
 * A reusable confirmation dialog with two layouts: a single OK button, or Yes and No buttons. A
 * caller opens the window, then calls one of the Show methods. Each Show method fills in the title
 * and content, switches the layout and clears any old callbacks before setting its own Yes action.
 * The button handlers play a sound, hide the dialog, then run the Yes or Cancel callback, followed
 * by the shared close callback. Any callback a caller wants must be set after the Show call, or it
 * is wiped.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;
    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;
    public RectTransform m_ScaleTrans;
    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;

    internal Action m_YesCallback;
    internal Action m_CancelCallback;
    internal Action m_CloseCallback;

    private Tweener m_Tweener;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // The scale tween is built once, paused and not auto-killed, so Open can replay it with
        // Restart. SetUpdate(true) runs it on unscaled time, so it still animates while other
        // windows hold Time.timeScale at 0.
        m_Tweener = m_ScaleTrans.DOScale(Vector3.one, 0.15f).SetUpdate(true).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();
        m_Tweener.Restart(true);
        SoundManager.Instance.PlayEffect(SoundName.ui_alert, 1);
    }

    #region 按钮部分

    /// <summary>
    /// CW界面确认键回调
    /// </summary>
    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1);
        // The dialog is hidden before the callbacks run. A callback that reopens this dialog is
        // therefore not hidden again by this handler.
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
    }

    /// <summary>
    /// CW界面取消回调
    /// </summary>
    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 打开OK界面
    /// </summary>
    private void OpenCWOk()
    {
        m_CWOKText.SetText(LanguageID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        // Resets all three callbacks so an action left from an earlier use cannot fire. The OK
        // layout wires no callbacks of its own.
        m_YesCallback = m_CancelCallback = m_CloseCallback = null;
    }

    /// <summary>
    /// 打开YesNO界面
    /// </summary>
    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(LanguageID.BtnYes);
        m_CWNoText.SetText(LanguageID.BtnNo);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        // Same reset as the OK layout. Callers such as Window_Result assign m_CloseCallback only
        // after calling a Show method for this reason.
        m_YesCallback = m_CancelCallback = m_CloseCallback = null;
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// 观看广告显示界面
    /// </summary>
    public void ShowWatchAd()
    {
        m_CWTitleText.text = string.Empty;
        m_CWTitleText.SetText(LanguageID.WatchAdTitle);
        m_CWContent.SetText(LanguageID.WatchAdContent);
        OpenCWYesNo();
        // Yes does not open the answer window directly. It requests a rewarded ad and passes the
        // Tip-window opener as the ad's callback.
        m_YesCallback = () =>
        {
            //观看激励广告得结果
            AdManager.Instance.ShowRewardAd(() =>
            {
                WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
            });
        };
    }

    /// <summary>
    /// 打开评价窗口
    /// </summary>
    public void ShowAppraise()
    {
        m_CWTitleText.SetText(LanguageID.AppraiseTitle);
        m_CWContent.SetText(LanguageID.AppraiseContent);
        OpenCWYesNo();
        m_YesCallback = () =>
        {
            UnityEngine.Application.OpenURL(AppConst.LikeUrl);
            // The rating flag is stored as soon as the link is opened. It stops the result and
            // setting windows from offering this dialog again.
            GameDataManager.IsAppraise = true;
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        };
    }

    /// <summary>
    /// 打开购买
    /// </summary>
    public void ShowPurchase()
    {
        m_CWTitleText.SetText(LanguageID.PurchaseTitle);
        // The localized text carries a "[price]" placeholder. It is swapped for the price string
        // IAPManager reports for the get_all_answer product.
        m_CWContent.text = LanguageManager.Instance.GetString(LanguageID.PurchaseContent).Replace("[price]", IAPManager.Instance.GetProductPrice(ProductName.get_all_answer.ToString()));
        OpenCWYesNo();
        m_YesCallback = () =>
        {
            IAPManager.Instance.BuyProduct(ProductName.get_all_answer.ToString());
        };
    }

    /// <summary>
    /// 网络连接失败
    /// </summary>
    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(LanguageID.NetErrorTitle);
        m_CWContent.SetText(LanguageID.NetErrorContent);
        OpenCWOk();
    }
    #endregion
}
