/*
 * Level with five drag outcomes. DragL9Cola0 and DragL9Water0 fail with a one-second drinking
 * image, then restore the man. DragL9Cola1 and DragL9Water1 fail by making the dark figure
 * doubtful and showing monitor 1 after 0.5 s. Only DragL9Water2 succeeds, showing the shocked man
 * and the big cola, then monitor 0 after 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level9 : LevelBase
{

    #region Public

    public Image m_BlackNormal;
    public Image m_BlackDoubt;
    public Image m_ManNormal;
    public Image m_ManShocked;
    public Image m_RightHand;
    public Image m_DrinkWater;
    public Image m_DrinkCola;
    public Image m_ColaBig;

    public GameObject[] m_MonitorGo;

    #endregion

    public void DragL9Cola0()
    {
        Failed(2f);
        m_DrinkCola.enabled = true;
        m_RightHand.enabled = m_ManNormal.enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_drink);
        // The drinking image replaces the right hand and the normal man for 1 s. All three then
        // swap back, leaving the scene as it was, although Failed has already been called.
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_DrinkCola.enabled = false;
            m_RightHand.enabled = m_ManNormal.enabled = true;
        });
    }

    public void DragL9Cola1()
    {
        Failed(2f);
        m_BlackNormal.enabled = false;
        m_BlackDoubt.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[1].SetActive(true);
        });
    }

    public void DragL9Water0()
    {
        Failed(2f);
        m_DrinkWater.enabled = true;
        m_RightHand.enabled = m_ManNormal.enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_drink);
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_DrinkWater.enabled = false;
            m_RightHand.enabled = m_ManNormal.enabled = true;
        });
    }

    public void DragL9Water1()
    {
        Failed(2f);
        m_BlackNormal.enabled = false;
        m_BlackDoubt.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[1].SetActive(true);
        });
    }

    public void DragL9Water2()
    {
        Success(2f);
        m_ColaBig.enabled = true;
        m_ManShocked.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[0].SetActive(true);
        });
    }

}
