/*
 * Level in which a looping DOTween sequence animates the idle character until the player acts.
 * Each outcome first rewinds and kills that sequence, stops the frame animations and resets the
 * left hand. The outcomes are SetL8Key1, or a head click with a handled bag item selected. Each
 * then plays its own effect and shows a monitor object after a delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level8 : LevelBase
{

    #region Public

    public Image[] m_Faces;
    public Image[] m_LeftHands;
    public Image m_Blower;

    public RectTransform m_PenTrans;
    public RectTransform m_JokerTrans;
    public RectTransform m_BirdTrans;
    public PlayFrameBySprites m_HeadNormalAnim;
    public PlayFrameBySprites m_HeadBlowAnim;
    public PlayFrameBySprites m_LegAnim;

    public GameObject m_DizznessGo;
    public GameObject[] m_ManGos;
    public GameObject[] m_MonitorGos;
    public GameObject m_AnswerEffect;

    #endregion

    /// <summary>
    /// The idle loop built in OnEnable. Rewinding before Kill returns tweened properties to their
    /// start values. The hand images and rotation are still reset by hand, because the sequence's
    /// callbacks toggle them.
    /// </summary>
    private Sequence m_Tweener;

    private void OnEnable()
    {
        // One cycle runs a 0.25 s hand turn, then four 0.25 s yoyo swings (1 s, an even count, so
        // the hand ends where it began), then 0.25 s back to zero. It then runs fourteen 0.1 s pen
        // strokes (1.4 s) and a 2 s pause. That is 4.9 s in all before the loop restarts.
        m_Tweener = DOTween.Sequence().Append(m_LeftHands[0].rectTransform.DORotate(new Vector3(0, 0, -36), 0.25f).SetEase(Ease.Linear))
            .AppendCallback(() =>
            {
                m_LeftHands[0].enabled = false;
                m_LeftHands[1].enabled = true;
                m_HeadNormalAnim.Play();
            }).Append(m_LeftHands[1].rectTransform.DORotate(Vector3.zero, 0.25f).SetLoops(4, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                m_LeftHands[0].enabled = true;
                m_LeftHands[1].enabled = false;
            }).Append(m_LeftHands[0].rectTransform.DORotate(Vector3.zero, 0.25f))
            .AppendCallback(() =>
            {
                m_LegAnim.Play();
            }).Append(m_PenTrans.DOAnchorPosX(-45, 0.1f).SetLoops(14, LoopType.Yoyo)).AppendInterval(2f).SetLoops(-1, LoopType.Restart);
    }

    public void SetL8Key1()
    {
        Failed(3f);
        SoundManager.Instance.PlayEffect(SoundName.effect_spring);
        SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
        m_Tweener.Rewind();
        m_Tweener.Kill();
        m_LegAnim.Stop();
        m_HeadNormalAnim.Stop();
        m_LeftHands[0].enabled = true; m_LeftHands[1].enabled = false;
        m_LeftHands[0].rectTransform.rotation = Quaternion.identity;
        m_ManGos[0].SetActive(false);
        m_ManGos[1].SetActive(true);
        // The joker reaches full height in 0.2 s, and monitor 1 appears 0.5 s later, at 0.7 s in
        // all.
        DOTween.Sequence().Append(m_JokerTrans.DOScaleY(1f, 0.2f)).AppendInterval(0.5f).AppendCallback(() =>
         {
             m_MonitorGos[1].SetActive(true);
         });
    }

    public void SetL8Bug()
    {
        // The bird waits 0.5 s, then moves to (-94, 115) over 0.5 s.
        m_BirdTrans.DOAnchorPos(new Vector2(-94f, 115f), 0.5f).SetDelay(0.5f);
    }

    public void Btn_HeadClick()
    {
        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Apple and bug both fail. The inner check tests the bug first, so the bug gives the
        // surprised-man swap and the apple gives the dizzy face.
        if (window.IsSelect("L8Apple") || window.IsSelect("L8Bug"))
        {
            ShakeUnility.Shake();
            if (window.IsSelect("L8Bug"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
                m_ManGos[0].SetActive(false);
                m_ManGos[1].SetActive(true);
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
                m_Faces[0].enabled = false;
                m_DizznessGo.SetActive(true);
            }
            Failed(3f);
            m_Tweener.Rewind();
            m_Tweener.Kill();
            m_LegAnim.Stop();
            m_HeadNormalAnim.Stop();
            m_LeftHands[0].enabled = true; m_LeftHands[1].enabled = false;
            m_LeftHands[0].rectTransform.rotation = Quaternion.identity;
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });
        }
        else if (window.IsSelect("L8Blower"))
        {
            Success(3f);
            SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            m_Tweener.Rewind();
            m_Tweener.Kill();
            m_LegAnim.Stop();
            m_HeadNormalAnim.Stop();
            m_HeadBlowAnim.Play();
            m_LeftHands[0].enabled = true; m_LeftHands[1].enabled = false;
            m_LeftHands[0].rectTransform.rotation = Quaternion.identity;
            m_Blower.enabled = true;
            m_Faces[0].enabled = false;
            m_Faces[1].enabled = true;
            // The answer effect appears at 0.2 s and monitor 0 at 1.0 s.
            CoroutineManager.Instance.DelayStart(0.2f, () =>
            {
                m_AnswerEffect.SetActive(true);
                CoroutineManager.Instance.DelayStart(0.8f, () =>
                {
                    m_MonitorGos[0].SetActive(true);
                });
            });
        }
        else
        {
            // With none of the three items selected, the click returns before UseItem is called.
            return;
        }
        window.UseItem(true);
    }

}
