/*
 * On each enable, swings the hand to zero rotation in 0.1 s. It then shows the strike image,
 * shakes the screen and plays the table-hit sound. After 0.25 s it hides the strike image again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SideStrikeTable : MonoBehaviour
{
    public Image m_Strike;
    public RectTransform m_HandTrans;

    private void OnEnable()
    {
        DOTween.Sequence().Append(m_HandTrans.DORotate(Vector3.zero, 0.1f))
            .AppendCallback(() =>
            {
                m_Strike.enabled = true;
                ShakeUnility.Shake(2);
                SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
            })
            .AppendInterval(0.25f)
           .AppendCallback(() =>
            {
                m_Strike.enabled = false;
            });
    }
}
