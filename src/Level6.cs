/*
 * Level in which actions change a heat counter that picks the character's face. ChangeHot maps
 * m_HotStep to one of three faces; once the counter reaches 2, it plays a jacket-drop animation
 * and stops all later face changes. L6Cold and L6Rain show the fourth face and fail. SetL6Fire
 * succeeds and then swaps the scene through two chained one-second delays.
 */
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class Level6 : LevelBase
{

    #region Public

    public Image[] m_Face;
    public Image[] m_Body;
    public Image[] m_Arm;
    public Image[] m_AirConSign;
    public Image[] m_Jackets;
    public Image m_Flash;
    public RectTransform[] m_PenTrans;

    public GameObject[] m_Portangonist;
    public GameObject m_Monitor;

    #endregion

    #region Private

    private bool m_AirHot;
    private bool m_DropJackets;
    /// <summary>
    /// L6Hot, MoveWindowReverse and L6MoveClound add 1, and MoveWindowPositive subtracts 1. The
    /// counter has no bounds, and ChangeHot treats 0 and below alike.
    /// </summary>
    private int m_HotStep;

    #endregion

    private void OnEnable()
    {
        // Setting loops to -1 with Yoyo swings both pens back and forth without end, 0.25 s per
        // stroke.
        m_PenTrans[0].DOAnchorPosX(-30, 0.25f).SetLoops(-1, LoopType.Yoyo);
        m_PenTrans[1].DOAnchorPosX(-45, 0.25f).SetLoops(-1, LoopType.Yoyo);
    }

    public void L6Cold()
    {
        Failed(2f);
        m_AirConSign[0].enabled = m_Face[0].enabled = m_Face[1].enabled = m_Face[2].enabled = false;
        m_AirConSign[1].enabled = m_Face[3].enabled = true;
        LevelManager.Instance.CloseAllPop();
    }

    public void L6Hot()
    {
        m_HotStep++;
        ChangeHot();
        m_AirHot = m_AirConSign[0].enabled = true;
        LevelManager.Instance.CloseAllPop();
    }

    public void MoveWindowPositive()
    {
        m_HotStep--;
        ChangeHot();
    }

    public void MoveWindowReverse()
    {
        m_HotStep++;
        ChangeHot();
    }

    public void L6MoveClound()
    {
        m_HotStep++;
        ChangeHot();
    }

    public void L6Rain()
    {
        Failed(3f);
        m_Face[2].enabled = m_Face[1].enabled = m_Face[0].enabled = false;
        m_Face[3].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_rain);
        StartCoroutine(Flash());
    }

    public void SetL6Fire()
    {
        Success(4f);
        m_Face[2].enabled = true;
        m_Face[1].enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_burn);
        SoundManager.Instance.PlayEffect(SoundName.effect_pant);
        // At 1 s the arm and body switch to their third images and the second pen hides. At 2 s
        // the second protagonist object and the monitor replace the first protagonist.
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_Arm[0].enabled = m_Body[0].enabled = false;
            m_Arm[2].enabled = m_Body[2].enabled = true;
            m_PenTrans[1].gameObject.SetActive(false);
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                m_Portangonist[0].SetActive(false);
                m_Portangonist[1].SetActive(true);
                m_Monitor.SetActive(true);
            });
        });

    }

    /// <summary>
    /// 改变人物状态
    /// </summary>
    private void ChangeHot()
    {
        // Example: from 0, L6Hot gives 1 (second face) and MoveWindowReverse then gives 2, which
        // drops the jackets and locks the face. MoveWindowPositive at 1 would instead go back to
        // the first face.
        if (m_DropJackets)
            return;
        if (m_HotStep <= 0)
        {
            m_Face[0].enabled = true;
            m_Face[1].enabled = m_Face[2].enabled = false;
        }
        else if (m_HotStep == 1)
        {
            m_Face[0].enabled = m_Face[2].enabled = false;
            m_Face[1].enabled = true;
        }
        else
        {
            m_Face[0].enabled = m_Face[1].enabled = false;
            m_DropJackets = m_Face[2].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_pant);
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                m_Arm[1].enabled = m_Body[1].enabled = m_Face[2].enabled = false;
                m_Jackets[1].enabled = m_Jackets[0].enabled = m_Arm[0].enabled = m_Body[0].enabled = m_Face[1].enabled = true;
            });
        }
    }

    /// <summary>
    /// Shows the flash for one frame, then hides it for a random 0.5 to 1 s. The loop has no exit,
    /// so it runs until the coroutine is stopped or its object is deactivated.
    /// </summary>
    private IEnumerator Flash()
    {
        while (true)
        {
            m_Flash.enabled = true;
            yield return null;
            m_Flash.enabled = false;
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1f));
        }
    }
}
