/*
 * On each enable, tilts the head to -15° over 0.15 s and plays the sorry sound.
 */
using DG.Tweening;
using UnityEngine;

public class SideApplogy : MonoBehaviour
{
    public RectTransform m_HeadTrans;

    private void OnEnable()
    {
        m_HeadTrans.DORotate(new Vector3(0, 0, -15), 0.15f);
        SoundManager.Instance.PlayEffect(SoundName.effect_sorry);
    }
}
