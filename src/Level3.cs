/*
 * Loops a scene in which a head turns 45° with a face swap, turns back, and a pen wiggles for 1.6
 * s before a 2 s pause. SetL3Fan is the winning action: it stops the loop, plays the skirt-up
 * frames and shows the first monitor after 1 s. Btn_SkirtClick is the losing action: it shows a
 * fixed skirt-up frame with a swapped body and face, and the second monitor after 0.5 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Level3 : LevelBase
{
    public Image[] m_Faces;
    public Image m_Pen;
    public Image m_Hand;
    public Image[] m_Skirts;
    public Image[] m_Bodies;
    public RectTransform m_HeadTrans;
    public PlayFrameBySprites m_SkirtUpAnim;
    public GameObject[] m_MonitorGos;

    #region try
    private Sequence m_Tweener;
    private void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
        .Append(m_HeadTrans.DORotate(new Vector3(0, 0, 45), 0.3f))
        .AppendCallback(() =>
        {
            m_Faces[0].enabled = false;
            m_Faces[1].enabled = true;
        }).AppendInterval(0.3f)
        .Append(m_HeadTrans.DORotate(Vector3.zero, 0.3f))
        .Append(m_Pen.rectTransform.DOAnchorPosX(-100, 0.1f).SetLoops(16, LoopType.Yoyo))
        .AppendCallback(() =>
        {
            m_Faces[1].enabled = false;
            m_Faces[0].enabled = true;
        })
        .AppendInterval(2f)
        .SetLoops(-1);
    }
    public void SetL3Fan()
    {
        Success(3f);
        m_Tweener.Kill(false);
        // The kill can stop the head halfway through its 45° turn, so it is straightened by hand.
        m_HeadTrans.localRotation = Quaternion.identity;
        m_Faces[1].enabled = m_Faces[0].enabled = m_Skirts[0].enabled =  false;
        m_Faces[2].enabled = m_Skirts[1].enabled = true;
        m_SkirtUpAnim.Play();
        SoundManager.Instance.PlayEffect(SoundName.effect_fan);
        CoroutineManager.Instance.DelayStart(1f, () =>
       {
           m_MonitorGos[0].SetActive(true);
       });
    }
    public void Btn_SkirtClick()
    {
        Failed(2.5f);
        SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
        m_Tweener.Kill(false);
        m_HeadTrans.localRotation = Quaternion.identity;
        // The sprite is taken from the skirt-up animation's third frame, so m_SpriteList needs at
        // least three entries. No animation is played on this path.
        m_Skirts[1].sprite = m_SkirtUpAnim.m_SpriteList[2];
        m_Faces[1].enabled = m_Faces[0].enabled = m_Bodies[0].enabled = m_Skirts[0].enabled = m_Pen.enabled = m_Hand.enabled = false;
        m_Faces[3].enabled = m_Skirts[1].enabled = m_Bodies[1].enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGos[1].SetActive(true);
        });
    }
    #endregion
}
