/*
 * Root of the screen-wide UI. Init must run first: it publishes the static Instance, caches canvas
 * parts, sizes the full-screen rects for the device aspect ratio and builds the reusable DOTween
 * animations that the other methods replay. The loading spinner and the black cover share the
 * m_LoadingBg image, switching its alpha and raycastTarget to block or release input over the
 * whole screen. The floating toast and the pop panel each replay their own tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// Set in Init and null before it; Window_Common reads the raycaster through it.
    /// </summary>
    public static UIRoot Instance { get; private set; }

    public Canvas m_Canvas { get; private set; }
    public GraphicRaycaster m_UIRaycaster { get; private set; }
    public Vector3 m_FullScreenScale { get; private set; }
    public Vector2 m_FullScreenSize { get; private set; }
    /// <summary>
    /// Screen pixels per reference unit, measured on height in the first branch of each orientation
    /// and on width in the second.
    /// </summary>
    public float m_AdScale { get; private set; }

    public Image m_LoadingBg;
    public Image m_LoadingSign;
    public Image m_FloatingBg;
    public Image m_PopCloseTrigger;
    public Text m_FloatingText;

    public RectTransform[] m_FullScreenTrans;
    public RectTransform m_LevelPanel;
    public RectTransform[] m_WindowPanels;
    public RectTransform m_PopPanel;
    
    RectTransform m_FloatingTrans;
    RectTransform m_FloatingTextTrans;
    DG.Tweening.Tweener m_LoadingSignTweener;
    DG.Tweening.Sequence m_FloatingTweener;
    DG.Tweening.Tweener m_PopOpenTweener;
    DG.Tweening.Tweener m_HideBlackTweener;
    public void Init()
    {
        Instance = this;

        m_Canvas = GetComponent<Canvas>();
        m_FloatingTrans = m_FloatingBg.rectTransform;
        m_FloatingTextTrans = m_FloatingText.rectTransform;
        // Throws if the RegionResolution or UIs child is missing.
        m_UIRaycaster = transform.Find("RegionResolution").Find("UIs").GetComponent<GraphicRaycaster>();

        CanvasScaler Scaler = GetComponent<CanvasScaler>();

        // In every branch CanvasS cancels out, so fScreenS is one aspect ratio divided by the
        // other: below 1 in the first landscape branch, at least 1 in the other three.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            float CanvasRatio = Scaler.referenceResolution.x / Scaler.referenceResolution.y;
            float ScreenRatio = (float)Screen.width / Screen.height;

            // Example: reference 1920x1080 (1.78) on a 2000x1500 screen (1.33): CanvasS =
            // 1500/1080 ≈ 1.39, fScreenS = 2000/(1920 × 1.39) = 0.75, m_AdScale ≈ 1.39 and
            // m_FullScreenSize = 1440x1080.
            if (CanvasRatio > ScreenRatio)
            {
                Scaler.matchWidthOrHeight = 0;
                float CanvasS = Screen.height / Scaler.referenceResolution.y;
                float fScreenS = Screen.width / (Scaler.referenceResolution.x * CanvasS);
                m_AdScale = Screen.height / Scaler.referenceResolution.y;
                m_FullScreenScale = new Vector2(fScreenS, 1);
                m_FullScreenSize = new Vector2(Scaler.referenceResolution.x * fScreenS, Scaler.referenceResolution.y);
            }
            else
            {
                Scaler.matchWidthOrHeight = 1;
                float CanvasS = Screen.height / Scaler.referenceResolution.y;
                float fScreenS = Screen.width / (Scaler.referenceResolution.x * CanvasS);
                m_AdScale = Screen.width / Scaler.referenceResolution.x;
                m_FullScreenScale = new Vector3(fScreenS, fScreenS, 1);
                m_FullScreenSize = Scaler.referenceResolution * fScreenS;
            }
        }
        else
        {
            float CanvasRatio = Scaler.referenceResolution.y / Scaler.referenceResolution.x;
            float ScreenRatio = (float)Screen.height / Screen.width;

            // Only the width is scaled here; the height stays at the reference height.
            if (CanvasRatio > ScreenRatio)
            {
                Scaler.matchWidthOrHeight = 1;
                float CanvasS = Screen.height / Scaler.referenceResolution.y;
                float fScreenS = Screen.width / (Scaler.referenceResolution.x * CanvasS);
                m_AdScale = Screen.height / Scaler.referenceResolution.y;
                m_FullScreenScale = new Vector2(fScreenS, 1);
                m_FullScreenSize = new Vector2(Scaler.referenceResolution.x * fScreenS, Scaler.referenceResolution.y);
            }
            else
            {
                float CanvasS = Screen.width / Scaler.referenceResolution.x;
                float fScreenS = Screen.height / (Scaler.referenceResolution.y * CanvasS);
                Scaler.matchWidthOrHeight = 0;
                m_AdScale = Screen.width / Scaler.referenceResolution.x;
                m_FullScreenScale = new Vector3(fScreenS, fScreenS, 1);
                m_FullScreenSize = Scaler.referenceResolution * fScreenS;
            }
        }

        // Sizes are applied only when Init runs.
        for (int i = 0; i < m_FullScreenTrans.Length; i++)
            m_FullScreenTrans[i].sizeDelta = m_FullScreenSize;

        // 设置加载动画
        m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2f, RotateMode.FastBeyond360) // 旋转
            .OnPlay(delegate () // 启动时开启图片变化以及整个屏幕的屏蔽
            {
                m_LoadingSign.enabled = true;
                m_LoadingBg.raycastTarget = true;
            })
            .OnPause(delegate () // 暂停时关闭图片变化以及整个屏幕的屏蔽
            {
                m_LoadingSign.enabled = false;
                m_LoadingBg.raycastTarget = false;
            })
            .SetEase(Ease.Linear) // 线性动画
            .SetAutoKill(false).Pause(); // 不自动销毁并设置为暂停

            // 设置漂浮提示动画
            m_FloatingTweener = DOTween.Sequence() // 顺序执行
                .Append(m_FloatingTrans.DOLocalMoveY(200, 3f)) // 漂浮
                .Insert(0, m_FloatingBg.DOFade(0, 3f)) // 背景消失
                .Insert(0, m_FloatingText.DOFade(0, 3f)) // 文字消失
                .SetUpdate(true)
                .SetAutoKill(false).Pause(); // 不自动销毁并设置为暂停
                                // 设置打开动画

            m_PopOpenTweener = m_PopPanel.DOScale(Vector3.one, 0.3f) // 由零到标准
                .SetEase(Ease.OutBack) // 返回
                .SetAutoKill(false).Pause(); // 不自动销毁并设置为暂停

            // 设置黑幕动画
            m_HideBlackTweener = m_LoadingBg.DOFade(0, 1f) // 消失
                            .SetAutoKill(false); // 不自动销毁

        // Completing at once leaves the background transparent and fixes the start alpha the tween
        // returns to as whatever m_LoadingBg held here.
        m_HideBlackTweener.Complete(); // 立即完成
        m_LoadingBg.enabled = true; // 启动图片
    }

    public void ShowFloatingText(LanguageID LanguageID) // 显示文字
    {
        m_FloatingText.SetText(LanguageID);
        // Example: preferredWidth 300 and preferredHeight 40 give a 350x0 text rect and a 350x60
        // background.
        m_FloatingTextTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, 0); // 自适应调整文字位置和区域大小
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTextTrans.sizeDelta.x, m_FloatingText.preferredHeight + 20);

        // Restart returns the sequence to its start values first, so a new toast cuts off any
        // running one.
        m_FloatingTweener.Restart(true, -1); // 重启漂浮动效
    }

    public void ShowFloatingText(string Str)
    {
        m_FloatingText.text = Str;
        m_FloatingTextTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, 0);
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTextTrans.sizeDelta.x, m_FloatingText.preferredHeight + 20);

        m_FloatingTweener.Restart(true, -1);
    }

    /// <summary>
    /// A 40% black cover instead of ShowLoading's opaque one; both block input and replay the
    /// spinner.
    /// </summary>
    public void ShowTransLoading()
    {
        m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
        m_LoadingBg.raycastTarget = true;

        m_LoadingSignTweener.Restart(true, -1);
    }

    public void ShowLoading()
    {
        m_LoadingBg.color = Color.black;
        m_LoadingBg.raycastTarget = true;

        m_LoadingSignTweener.Restart(true, -1);
    }

    /// <summary>
    /// Without RightNow the fade restarts from its stored start alpha, not from the current colour,
    /// before going to 0.
    /// </summary>
    public void CloseLoading(bool RightNow = true)
    {
        m_LoadingSignTweener.Pause();

        m_LoadingBg.raycastTarget = false;

        if (RightNow)
            m_LoadingBg.color = Color.clear;
        else
            m_HideBlackTweener.Restart(); // 播放黑幕逐渐消失动画
    }

    /// <summary>
    /// Input is blocked at once in both modes and stays blocked until HideBlack or CloseLoading
    /// clears raycastTarget.
    /// </summary>
    public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        m_LoadingBg.color = Color.clear; // 背景立即全透明
        m_LoadingBg.raycastTarget = true; // 整个屏幕屏蔽操作

        if (RightNow)
        {
            m_LoadingBg.color = Color.black; // 立即不透明

            if (FinishCallBack != null)
                FinishCallBack();
        }
        else
        {
            m_HideBlackTweener.Pause(); // 立即暂停黑幕消失动画
            // OnRewind replaces the previous rewind callback, so passing null also drops one left
            // by an earlier call.
            m_HideBlackTweener.OnRewind(FinishCallBack); // 注册倒播时的回调（因为黑幕倒播才是显示）
            // Runs from the tween's current position back to its start, so a half-done fade
            // reverses from where it stands.
            m_HideBlackTweener.PlayBackwards(); // 反向播放黑幕消失动画
        }
    }

    public void HideBlack(bool RightNow = false, TweenCallback FinishCallBack = null)
    {
        m_LoadingBg.raycastTarget = false; // 屏蔽解除

        if (RightNow)
        {
            m_LoadingBg.color = Color.clear; // 立即透明

            if (FinishCallBack != null)
                FinishCallBack();
        }
        else
        {
            m_HideBlackTweener.Pause(); // 立即暂停黑幕消失动画
            // OnComplete likewise replaces the previous callback rather than adding to it.
            m_HideBlackTweener.OnComplete(FinishCallBack); // 注册完成播放时的回调
            m_HideBlackTweener.PlayForward(); // 正向播放黑幕消失动画
        }
    }

    public void ShowPops()
    {
        m_PopCloseTrigger.enabled = true;
        m_PopOpenTweener.Restart(true, -1); // 重置打开动画
    }

    public void HidePops()
    {
        m_PopCloseTrigger.enabled = false;
        // Rewind(true) snaps the panel back to its start scale at once rather than animating.
        m_PopOpenTweener.Rewind(true); // 倒播打开动画即关闭效果
    }

    public void Btn_ClosePop()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        LevelManager.Instance.ClosePop();
    }
}
