/*
 * Runs an endless cartoon loop in which one hand throws a ball across to the other hand, the
 * catcher's face and leg animation change, and a pen wiggles before a 2 s pause. The ball is only
 * clickable while it is in flight. Btn_BallClick stops the loop where it is and drops the ball out
 * of the scene with a bounce. It swaps in the third face and shows the monitor object half a
 * second later. The sequence stored in m_Tweener is shared between OnEnable and the click handler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level2 : LevelBase
{
    public Image m_BallFly;
    public Image m_Ball;
    public Image[] m_Faces;
    public RectTransform[] m_HandTrans;
    public RectTransform m_PenTrans;
    public RectTransform m_HeadTrans;
    public PlayFrameBySprites m_LegAnim;
    public GameObject m_MonitorGo;
    #region try
    private Sequence m_Tweener;
    public void OnEnable()
    {
        // One cycle lasts 5.1 s: 0.25 s throw rotation, 1 s flight, 0.25 s catch rotation, 1.6 s
        // pen wiggle (16 yoyo loops of 0.1 s), then 2 s idle. The Inserts at 0.25 and 1.25 line up
        // the other hand and the head with the start of the flight and the catch.
        m_Tweener = DOTween.Sequence()
           .AppendCallback(
               () =>
               {
                   m_BallFly.gameObject.SetActive(true);
                   m_BallFly.rectTransform.SetParent(m_HandTrans[0]);
                   m_BallFly.rectTransform.anchoredPosition = new Vector2(-20, 37);
                   m_BallFly.rectTransform.localRotation = Quaternion.identity;
               })
           .Append(m_HandTrans[0].DORotate(Vector3.zero, 0.25f))
           .AppendCallback(() =>
           {
               m_BallFly.enabled = true;
               // Raycasts on m_Ball are switched on here and off again in the catch callback, so a
               // click on the ball registers only during the 1 s flight.
               m_Ball.raycastTarget = true;
               SoundManager.Instance.PlayEffect(SoundName.effect_throw);
           })
           .Append(m_BallFly.rectTransform.DOAnchorPosX(128 * 2, 1f))
           .Insert(0.25f, m_HandTrans[1].DORotate(Vector3.zero, 0.25f))
           .Insert(0.25f, m_HeadTrans.DORotate(Vector3.zero, 0.25f))
           .AppendCallback(() =>
           {
               m_BallFly.enabled = false;
               m_Ball.raycastTarget = false;
               // The ball is parented to the catching hand so it follows that hand's 100°
               // rotation, and it is hidden before the pen segment.
               m_BallFly.rectTransform.SetParent(m_HandTrans[1]);
               m_BallFly.rectTransform.anchoredPosition = new Vector2(-28, 33);
           })
           .AppendCallback(() =>
           {
               m_LegAnim.Play();
               m_Faces[0].enabled = false;
               m_Faces[1].enabled = true;
               SoundManager.Instance.PlayEffect(SoundName.effect_catch);
           })
           .Append(m_HandTrans[1].DORotate(new Vector3(0, 0, 100), 0.25f))
           .Insert(1.25f, m_HandTrans[0].DORotate(new Vector3(0, 0, 90), 0.25f))
           .Insert(1.25f, m_HeadTrans.DORotate(new Vector3(0, 0, 25), 0.25f))
           .AppendCallback(() =>
           {
               m_BallFly.gameObject.SetActive(false);
           })
           .Append(m_PenTrans.DOAnchorPosX(-50, 0.1f).SetLoops(16, LoopType.Yoyo))
           .AppendCallback(() =>
           {
               m_LegAnim.Stop();
               m_Faces[1].enabled = false;
               m_Faces[0].enabled = true;
           })
           .AppendInterval(2f)
           .SetLoops(-1);
    }

    public void Btn_BallClick()
    {
        Success(2f);
        ShakeUnility.Shake();
        SoundManager.Instance.PlayEffect(SoundName.effect_spring);
        // Killing without completing leaves every tweened transform frozen mid-motion, which is
        // the pose the fall starts from.
        m_Tweener.Kill(false);
        m_BallFly.enabled = false;
        // Passing true keeps the ball's world position while it leaves the rotating hand, and the
        // last-sibling call draws it above the rest of the level.
        m_BallFly.rectTransform.SetParent(transform,true);
        m_BallFly.rectTransform.SetAsLastSibling();
        m_BallFly.rectTransform.DOAnchorPosX(m_BallFly.rectTransform.anchoredPosition.x + 50, 0.5f);
        m_BallFly.rectTransform.DOAnchorPosY(-200f, 0.5f).SetEase(Ease.OutBounce);
        m_Faces[0].enabled = false;
        m_Faces[2].enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo.SetActive(true);
        });
    }
    #endregion
}
