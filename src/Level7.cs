/*
 * Level with three drag outcomes: scissors and a reversed blinder drag fail, and a correct blinder
 * drag succeeds. The two blinder drags stop the hand animation and, after short delays, replace
 * monitor object 0 with object 1 or 2.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level7 : LevelBase
{

    #region Public

    public Image m_BlinderEffect;
    public Image m_BlinderBig;
    public Image m_Shock;
    public PlayFrameBySprites m_HandAnim;

    public GameObject[] m_MonitorGos;
    public GameObject m_FearGo;

    #endregion

    public void SetL7Scissors()
    {
        Failed(2f);
        m_FearGo.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.effect_scissor);
    }

    public void DragBlinder()
    {
        Success(3f);
        m_HandAnim.Stop();
        m_BlinderBig.enabled = true;
        // The big blinder grows to full size with an overshoot over 0.25 s. When that finishes,
        // the crow sound plays and the shock image appears; 1 s later, monitor 1 replaces monitor
        // 0.
        m_BlinderBig.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_crow);
            m_Shock.enabled = true;
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                m_BlinderBig.enabled = false;
                m_MonitorGos[0].SetActive(false);
                m_MonitorGos[1].SetActive(true);
            });
        });
    }

    public void DragBlinderReverse()
    {
        Failed(2f);
        m_HandAnim.Stop();
        m_Shock.enabled=m_BlinderEffect.enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_hitHand);
        ShakeUnility.Shake();
        // The nested delays put the monitor swap at 0.1 + 0.5 = 0.6 s, while the hit effect turns
        // off at 0.25 s.
        CoroutineManager.Instance.DelayStart(0.1f, () =>
        {
            CoroutineManager.Instance.DelayStart(0.5f, () =>
             {
                 m_MonitorGos[0].SetActive(false);
                 m_MonitorGos[2].SetActive(true);
             });
        });
        CoroutineManager.Instance.DelayStart(0.25f, () =>
        {
            m_BlinderEffect.enabled = false;
        });
    }
}
