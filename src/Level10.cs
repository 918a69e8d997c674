/*
 * Level that reacts to the drink chosen from the bag while a looping idle animation plays. Plain
 * water succeeds: the glass drops and smashes and the man is swapped. Hot water fails after a burn
 * animation. Cold water plays a reusable drinking sequence that fills one belly image per drink
 * and fails on the fourth, otherwise resuming the idle loop. Each handled choice consumes the
 * selected bag item.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level10 : LevelBase
{
    public Image[] m_Belly;
    public Image m_Happy;
    public Image m_Hot;
    public Image m_Water;
    public Image m_Smash;
    public Image m_LeftHand;
    public RectTransform m_HeadTrans;
    public RectTransform m_PenTrans;
    public RectTransform m_HandTrans;
    public PlayFrameBySprites m_LegAnim;
    public GameObject[] m_ManGos;
    public GameObject[] m_MonitorGo;

    private Sequence m_Tweener;
    private Sequence m_DrinkTweener;
    private int m_DrinkTime;

    private void OnEnable()
    {
        // The pen yoyo is inserted at 0.5 s and runs 16 × 0.1 = 1.6 s, ending at 2.1 s after the
        // 0.5–1.0 s head turn; the closing callback fires there, and with the 2 s gap one loop
        // lasts 4.1 s.
        m_Tweener = DOTween.Sequence().Append(m_HeadTrans.DORotate(new Vector3(0, 0, 90), 0.5f)).AppendCallback(() =>
        {
            m_Happy.enabled = true;
            m_LegAnim.Play();
        }).Append(m_HeadTrans.DORotate(new Vector3(0, 0, 20), 0.5f)).Insert(0.5f, m_PenTrans.DOAnchorPosX(-45, 0.1f).SetLoops(16, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                m_Happy.enabled = false;
            }).AppendInterval(2).SetLoops(-1);
    }

    public void ManClick()
    {
        var Window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Only one branch runs per click, checked in the order water, hot water, cold water.
        if (Window_Bag.IsSelect("L10Water"))
        {
            Success(3f);
            // Aligns the glass horizontally with the smash image so the drop ends exactly on it.
            m_Water.rectTransform.anchoredPosition = new Vector2(m_Smash.rectTransform.anchoredPosition.x, m_Water.rectTransform.anchoredPosition.y);
            // The drop starts 0.5 s later and takes 0.1 s; the smash, the man swap and the monitor
            // all happen in the completion callback, within the 3 s before the result.
            m_Water.rectTransform.DOAnchorPosY(m_Smash.rectTransform.anchoredPosition.y, 0.1f, false).SetDelay(0.5f).OnComplete(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_glass);
                m_Smash.enabled = true;
                m_Water.enabled = false;
                // Rewind before Kill resets the head and pen to their starting poses before the
                // loop is discarded.
                m_Tweener.Rewind();
                m_Tweener.Kill();
                m_ManGos[0].SetActive(false);
                m_ManGos[1].SetActive(true);
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_MonitorGo[0].SetActive(true);
                });
            });
            // Set at once, before the delayed drop begins.
            m_Water.color = Color.white;
        }
        else if (Window_Bag.IsSelect("L10HotWater"))
        {
            Failed(3f);
            m_Tweener.Rewind();
            m_Tweener.Kill();
            m_LegAnim.Stop();
            m_Happy.enabled = false;
            m_LeftHand.enabled = true;
            m_HeadTrans.DORotate(new Vector3(0, 0, -10), 0.25f);
            m_HandTrans.DORotate(new Vector3(0, 0, -48), 0.25f);
            // The burn shows 0.5 s after the click and the monitor 0.25 s after that, well inside
            // the 3 s before the failure result.
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_hot);
                m_Hot.enabled = true;
                CoroutineManager.Instance.DelayStart(0.25f, () =>
                {
                    m_MonitorGo[1].SetActive(true);
                });
            });
        }
        else if (Window_Bag.IsSelect("L10ColdWater"))
        {
            // Auto-kill is turned off before Rewind so the idle loop survives and can be restarted
            // after the drink.
            m_Tweener.SetAutoKill(false);
            m_Tweener.Rewind();
            m_LegAnim.Stop();
            m_Happy.enabled = false;
            m_LeftHand.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_drink);
            // The drinking sequence is built once and kept with auto-kill off, so later cold-water
            // clicks only restart it.
            if (m_DrinkTweener == null)
            {
                // Timeline: head down 0–0.25 s, hand down 0.25–0.5 s, pause to 1.0 s, hand back
                // 0.75–1.0 s, head back 1.0–1.25 s, then the callback; after 0.5 s more, the belly
                // step at 1.75 s.
                m_DrinkTweener = DOTween.Sequence().Append(m_HeadTrans.DORotate(new Vector3(0, 0, -10), 0.25f)).Insert(0.25f, m_HandTrans.DORotate(new Vector3(0, 0, -48), 0.25f)).AppendInterval(0.5f)
                .Append(m_HeadTrans.DORotate(new Vector3(0, 0, 20), 0.25f)).Insert(0.75f, m_HandTrans.DORotate(new Vector3(0, 0, -25), 0.25f)).AppendCallback(() =>
                {
                    m_LeftHand.enabled = false;
                    m_Water.color = Color.white;
                }).AppendInterval(0.5f).AppendCallback(() =>
                {
                    // Indexes m_Belly before incrementing, so drinks 1–4 light entries 0–3; the
                    // array needs at least four entries.
                    m_Belly[m_DrinkTime].enabled = true;
                    m_DrinkTime++;
                    // On the fourth drink both sequences are killed, so no further restart is
                    // possible and the level fails after 1.5 s.
                    if (m_DrinkTime >= 4)
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_vomit);
                        m_ManGos[0].SetActive(false);
                        m_ManGos[2].SetActive(true);
                        m_Tweener.Kill();
                        m_DrinkTweener.Kill();
                        m_MonitorGo[1].SetActive(true);
                        Failed(1.5f);
                    }
                    else
                    {
                        // Drinks 1–3 resume the idle loop from its start and re-enable auto-kill
                        // so a later Kill works as in the other branches.
                        m_Tweener.Restart(true);
                        m_Tweener.SetAutoKill(true);
                        m_Water.raycastTarget = true;
                    }
                }).SetAutoKill(false);
            }
            else
            {
                m_DrinkTweener.Restart(true);
            }
        }
        else
        {
            // Without a matching selection nothing is consumed.
            return;
        }
        Window_Bag.UseItem();
    }
}
