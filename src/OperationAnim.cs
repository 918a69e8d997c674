/*
 * Click operation that plays the object's Animation after the base item and sound handling. With
 * m_CanReverse set, clicks alternate between playing the clip forward and backward. Each click
 * sends the operation name with a Positive or Reverse suffix to the current level. Without
 * m_CanReverse, every click plays forward and sends Positive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Animation))]
public class OperationAnim : OperationClick {

    public Animation m_Anim;
    public bool m_CanReverse;

    bool m_IsReverse;

    protected override void Execute()
    {
        base.Execute();
        if (m_CanReverse)
        {
            if (m_IsReverse)
            {
                if (!m_Anim.isPlaying)
                {
                    // A clip that has stopped is moved to its end, so the backward run starts from
                    // there. A clip still playing reverses from its current point.
                    m_Anim[m_Anim.clip.name].normalizedTime = 1;
                }
                m_Anim[m_Anim.clip.name].speed = -1;
                LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Reverse", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                m_Anim[m_Anim.clip.name].speed = 1;
                LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Positive", SendMessageOptions.DontRequireReceiver);
            }
            m_IsReverse = !m_IsReverse;
        }
        else
        {
            LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Positive", SendMessageOptions.DontRequireReceiver);
        }
        m_Anim.Play();
    }
}
