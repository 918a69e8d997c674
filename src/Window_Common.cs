/*
 * Plays a tap effect at the pointer whenever the primary button goes down over empty space,
 * skipping it when UIRoot's GraphicRaycaster reports a UI hit, and opens the settings window from
 * a button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Window_Common : WindowBase
{
    public Image m_ClickEffect;

    Transform m_ClickEffectTrans;

    Sequence m_ClickTweener;
    
    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // The sequence fades the effect out over 0.5 s while scaling it to one in 0.3 s; Restart
        // replays it from its start alpha and scale.
        m_ClickEffectTrans = m_ClickEffect.rectTransform;

        // 设置点击特效动画
        m_ClickTweener = DOTween.Sequence()
            .Append(m_ClickEffect.DOFade(0, .5f)) // 渐渐消失
            .Insert(0, m_ClickEffectTrans.DOScale(Vector3.one, 0.3f)) // 放大
            .SetAutoKill(false).Pause();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
            ShowClickEffect();
    }
    
    public void ShowClickEffect()
    {
        // 运用射线检测，检查屏幕上的界面元素，如果点中则不显示，其他情况则在点击位置播放点击效果

        PointerEventData EventData = new PointerEventData(EventSystem.current);

        EventData.position = Input.mousePosition;

        var Results = new System.Collections.Generic.List<RaycastResult>();
        UIRoot.Instance.m_UIRaycaster.Raycast(EventData, Results);
        
        // Any hit on a UI graphic suppresses the effect, so taps on buttons get none.
        if (Results.Count > 0)
            return;

        m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition); // 移动到点击位置
        m_ClickTweener.Restart(true, -1); // 开始动画
    }
    
    public void Btn_OpenSetting()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }
}
