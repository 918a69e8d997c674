/*
 * Plays the sound effect named in m_EffectName through the sound manager each time its UI object
 * is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayEffect : MonoBehaviour,IPointerClickHandler
{
    public string m_EffectName;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.PlayEffect(m_EffectName);
    }
}
