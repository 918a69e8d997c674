/*
 * Loops a scene where a hand raises a phone while the head tilts and a happy face shows, then
 * lowers it, plays the leg animation and wiggles the pen. Btn_HeadClick acts only when a bag item
 * is selected. It then stops the loop and picks the outcome from the selected item and the hand's
 * current x position. The chosen branch swaps faces, shows one of two monitor objects after 0.5 s
 * and reports success or failure; the item is used up in every case.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level5 : LevelBase
{
    public RectTransform m_PhoneTrans;
    public RectTransform m_HandPhoneTrans;
    public RectTransform m_HeadTrans;
    public RectTransform m_PenTrans;
    public Image m_Normal;
    public Image m_Happy;
    public Image m_Sad;
    public Image m_Angry;
    public GameObject[] m_MonitorGos;
    public PlayFrameBySprites m_LegAnim;

    #region try
    private Sequence m_Tweener;
    private void OnEnable()
    {
        // Cycle: 0.5 s raise to x 35 with the head at 60°, 0.5 s lower to x 5 with the head back
        // at 25°, 1.6 s pen wiggle, then 2 s idle, 4.6 s in all.
        m_Tweener = DOTween.Sequence()
            .Append(m_HandPhoneTrans.DOAnchorPosX(35, 0.5f)).Insert(0, m_HeadTrans.DORotate(new Vector3(0, 0, 60), 0.5f))
            .AppendCallback(() => {m_Happy.enabled = true; })
            .Append(m_HeadTrans.DORotate(new Vector3(0, 0, 25), 0.5f)).Insert(0.5f, m_HandPhoneTrans.DOAnchorPosX(5, 0.5f))
            .AppendCallback(()=>
            {
                m_LegAnim.Play();
            })
            .Append(m_PenTrans.DOAnchorPosX(-50, 0.1f).SetLoops(16, LoopType.Yoyo))
            .AppendCallback(() => { m_Happy.enabled = false; })
            .AppendInterval(2f)
            .SetLoops(-1);
    }

    public void Btn_HeadClick()
    {
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // With nothing selected the click is ignored and the loop keeps running.
        if (window.m_SelectedItem == null)
        {
            return;
        }
        m_Tweener.Kill(false);
        m_LegAnim.Stop();
        SoundManager.Instance.PlayEffect(SoundName.effect_stick);
        ShakeUnility.Shake();
        // The mop always fails, whatever the phone's position.
        if (window.IsSelect("L5Mop"))
        {
            m_HandPhoneTrans.anchoredPosition = new Vector2(10.25f, -15);
            m_HeadTrans.rotation = Quaternion.Euler(new Vector3(0, 0, 25));
            m_Happy.enabled = m_Normal.enabled = false;
            m_Angry.enabled = true;
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });
            Failed(2f);
        }
        else if (m_HandPhoneTrans.anchoredPosition.x >= 20)
        {
            m_HandPhoneTrans.GetComponent<Image>().enabled = m_Happy.enabled = false;
            m_PhoneTrans.GetComponent<Image>().enabled = m_Sad.enabled = true;
            m_PhoneTrans.DOAnchorPosX(55, 1f);
            m_PhoneTrans.DOAnchorPosY(-90, 1).SetEase(Ease.OutBounce);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[0].SetActive(true);
            });
            Success(3f);
        }
        else
        {
            m_HandPhoneTrans.GetComponent<Image>().enabled = m_Happy.enabled = false;
            m_PhoneTrans.GetComponent<Image>().enabled = m_Sad.enabled = true;
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });
            Failed(2f);
        }
        // Reached after every branch once an item was selected, including the mop and mistimed
        // cases.
        window.UseItem(true);
    }
    #endregion
}
