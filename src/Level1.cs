/*
 * Level whose goal is to tap the hand at the right moment. An eye wobble loops from each enable. A
 * tap counts only while the hand sprite is "answerHand3"; it then ends the level as a success,
 * stops the animations and briefly shows the hit effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level1 : LevelBase
{
    public Image m_Hand;
    public Image m_SadFace;
    public Image m_Monitor;
    public Image m_Effect;
    public PlayFrameBySprites[] m_HandAnims;
    public RectTransform m_EyeTrans;

    private Sequence m_Tweener;

    private void OnEnable()
    {
        // The sequence lasts 0.3+0.45+0.2+0.3 = 1.25 s and loops forever (-1), so it runs until
        // Btn_CatchHand kills it.
        m_Tweener = DOTween.Sequence().Append(m_EyeTrans.DOAnchorPosX(0, 0.3f)).AppendInterval(0.45f).Append(m_EyeTrans.DOAnchorPosX(-2, 0.2f)).AppendInterval(0.3f)
            .SetLoops(-1);
    }

    /// <summary>
    /// 点击抓住手
    /// </summary>
    public void Btn_CatchHand()
    {
        // Taps on any other frame are ignored with no penalty.
        if (m_Hand.sprite.name == "answerHand3")
        {
            // Success defaults to a 2 s delay before the result window, leaving time for the shake
            // and the 0.25 s flash below.
            Success();
            ShakeUnility.Shake(1);
            SoundManager.Instance.PlayEffect(SoundName.effect_hitHand);

            m_Tweener.Kill();
            for (int i = 0; i < m_HandAnims.Length; i++)
            {
                m_HandAnims[i].Stop();
            }
            m_SadFace.enabled = true;
            m_Monitor.enabled = true;
            m_Effect.enabled = true;

            CoroutineManager.Instance.DelayStart(0.25f, () =>
            {
                m_Effect.enabled = false;
            });
        }
    }
}
