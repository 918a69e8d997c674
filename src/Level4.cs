/*
 * Loops an electric wave toward the player: wave image 1 fills, its fill origin flips so it drains
 * from the other side, then the hand animation plays and a 3 s pause follows. SetL4Helmet1 is the
 * losing choice, a longer wave exchange that shatters the player's helmet. SetL4Helmet2 is the
 * winning choice: it breaks the other helmet, sets the eyes spinning and fires a short burst. Fill
 * origins are plain fields changed in callbacks, so each path sets them explicitly before filling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level4 : LevelBase
{
    public Image m_Shock;
    public Image m_Angry;
    public Image m_Face;
    public Image[] m_Eyes;
    public Image[] m_WaveToPlayer;
    public Image[] m_WaveBrust;

    public PlayFrameBySprites m_HandAnim;
    public PlayFrameBySprites m_PlayerHelmetAnim;
    public PlayFrameBySprites m_XHelmetAnim;

    #region try
    private Sequence m_Tweener;
    private void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave);
            })
            .Append(m_WaveToPlayer[1].DOFillAmount(1, 0.5f)).AppendCallback(() =>
            {
                // Switching the origin before draining makes the bar empty from the end it filled
                // toward, so the wave appears to travel across.
                m_WaveToPlayer[1].fillOrigin = 1;
            })
            .Append(m_WaveToPlayer[1].DOFillAmount(0, 0.5f)).AppendCallback(() =>
            {
                m_WaveToPlayer[1].fillOrigin = 0;
                m_HandAnim.Play();
            })
            .AppendInterval(3f)
            .SetLoops(-1);
    }
    public void SetL4Helmet1()
    {
        Failed(6f);
        // The idle loop is kept paused rather than destroyed: auto-kill is turned off and it is
        // rewound here. It restarts at 4.5 s and is then killed by this 6 s delay.
        CoroutineManager.Instance.DelayStart(6f, () =>
        {
            m_Tweener.Kill(false);
        });
        m_Tweener.SetAutoKill(false);
        m_Tweener.Rewind();
        // Rewind does not undo values set in callbacks, so the fill amount and origin are zeroed
        // by hand in case the loop stopped mid-cycle.
        m_WaveToPlayer[1].fillAmount = m_WaveToPlayer[1].fillOrigin = 0;
        m_WaveToPlayer[0].fillOrigin = 1;
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave);
            })
            .Append(m_WaveToPlayer[1].DOFillAmount(1, 0.5f)).AppendCallback(() =>
            {
                m_WaveToPlayer[1].fillOrigin = 1;
            })
            .Append(m_WaveToPlayer[1].DOFillAmount(0, 0.5f))
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave);
            })
            .Insert(0.5f, m_WaveToPlayer[0].DOFillAmount(1, 0.5f)).AppendCallback(() =>
            {
                m_WaveToPlayer[0].fillOrigin = m_WaveToPlayer[1].fillOrigin= 0;
            })
            .Append(m_WaveToPlayer[0].DOFillAmount(0, 0.5f))
            .Append(m_Angry.DOFillAmount(1, 1f))
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave,3);
            })
            .Append(m_WaveToPlayer[0].DOFillAmount(1, 0.5f))
            .Insert(2.5f, m_WaveToPlayer[1].DOFillAmount(1, 0.5f))
            .Insert(2.5f, m_WaveToPlayer[2].DOFillAmount(1, 0.5f)).AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_broken);
                ShakeUnility.Shake();
                // Every wave gets origin 1 so the following drains empty from the far end; this
                // also covers the third wave, so the array needs at least three images.
                for (int i = 0; i < m_WaveToPlayer.Length; i++)
                {
                    m_WaveToPlayer[i].fillOrigin = 1;
                }
                m_PlayerHelmetAnim.Play();
                m_Angry.enabled = false;
            })
            .Append(m_WaveToPlayer[0].DOFillAmount(0, 0.5f))
            .Insert(3f, m_WaveToPlayer[1].DOFillAmount(0, 0.5f))
            .Insert(3f, m_WaveToPlayer[2].DOFillAmount(0, 0.5f)).AppendCallback(() =>
            {
                m_Shock.enabled = false;
                m_WaveToPlayer[1].fillAmount = m_WaveToPlayer[1].fillOrigin = 0;
            })
            .AppendInterval(1f).AppendCallback(() =>
            {
                // Auto-kill is restored before Restart so the replayed idle loop is cleaned up
                // normally once it is killed.
                m_Tweener.SetAutoKill(true);
                m_Tweener.Restart(true);
            });
    }
    public void SetL4Helmet2()
    {
        Success(5f);
        // Rewinding before the kill returns the wave fill to its starting value instead of
        // freezing it part-filled.
        m_Tweener.Rewind();
        m_Tweener.Kill(false);
        DOTween.Sequence().Append(m_Angry.DOFillAmount(1, 1f)).AppendCallback(() =>
        {
            m_XHelmetAnim.Play();
            SoundManager.Instance.PlayEffect(SoundName.effect_broken);
            ShakeUnility.Shake();
        }).AppendInterval(0.5f).AppendCallback(() =>
        {
            m_Face.enabled = m_Eyes[0].enabled= m_Eyes[1].enabled = true;
            // FastBeyond360 with a −360 target and linear ease gives one full clockwise turn per
            // second, repeated forever.
            m_Eyes[0].rectTransform.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            m_Eyes[1].rectTransform.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            // Inserts at 0 and 0.5 are relative to this nested sequence, so the three burst waves
            // fill together for 0.5 s and drain together for 0.5 s. With the 0.5 s pause and two
            // loops, the burst lasts 3 s.
            DOTween.Sequence()
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave,3);
            })
            .Append(m_WaveBrust[0].DOFillAmount(1, 0.5f))
            .Insert(0, m_WaveBrust[1].DOFillAmount(1, 0.5f))
            .Insert(0, m_WaveBrust[2].DOFillAmount(1, 0.5f))
            .AppendCallback(() =>
            {
                m_WaveBrust[0].fillOrigin = m_WaveBrust[1].fillOrigin = m_WaveBrust[2].fillOrigin = 1;
            })
            .Append(m_WaveBrust[0].DOFillAmount(0, 0.5f))
            .Insert(0.5f, m_WaveBrust[1].DOFillAmount(0, 0.5f))
            .Insert(0.5f, m_WaveBrust[2].DOFillAmount(0, 0.5f)).AppendCallback(() =>
            {
                m_WaveBrust[0].fillOrigin = m_WaveBrust[1].fillOrigin = m_WaveBrust[2].fillOrigin = 0;
            })
            .AppendInterval(0.5f).SetLoops(2);
        });
    }
    #endregion
}
