/*
 * Plays a flipbook on the Image beside it: Update turns elapsed time into whole frame steps, and
 * NextFrame picks each index, at an end turning back (PingPong), starting over (m_Loop) or
 * stopping and running the end action.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画：按帧时间切换同物体上Image的Sprite
/// </summary>
[RequireComponent(typeof(Image))]
public class PlayFrameBySprites : MonoBehaviour
{
    public Sprite[] m_SpriteList;
    public float m_FrameTime = 0.1f;
    public PlayFrameType m_PlayType = PlayFrameType.Forward;
    public PlayFrameEndType m_EndType = PlayFrameEndType.None;
    public bool m_Loop;
    public bool m_PlayOnEnable;

    private Image m_Image;
    private bool m_IsPlaying;
    private float m_Timer;
    private int m_Index;
    private int m_Step = 1;

    private void OnEnable()
    {
        if (m_PlayOnEnable)
        {
            Play();
        }
    }

    /// <summary>
    /// 从第一帧开始播放
    /// </summary>
    public void Play()
    {
        if (m_Image == null)
        {
            m_Image = GetComponent<Image>();
        }
        m_Index = 0;
        m_Timer = 0;
        m_Step = 1;
        // With no sprites it stays stopped, so NextFrame never indexes an empty array.
        m_IsPlaying = m_SpriteList.Length > 0;
        if (m_IsPlaying)
        {
            m_Image.sprite = m_SpriteList[0];
        }
    }

    /// <summary>
    /// 停在当前帧
    /// </summary>
    public void Stop()
    {
        m_IsPlaying = false;
    }

    private void Update()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        m_Timer += Time.deltaTime;
        // Leftover time carries over: with m_FrameTime 0.1, a 0.25 s update advances two sprites
        // and keeps 0.05 s; checking m_IsPlaying ends the loop once End has run.
        while (m_IsPlaying && m_Timer >= m_FrameTime)
        {
            m_Timer -= m_FrameTime;
            NextFrame();
        }
    }

    private void NextFrame()
    {
        int Last = m_SpriteList.Length - 1;
        int Next = m_Index + m_Step;
        if (Next < 0 || Next > Last)
        {
            // Last > 0 keeps a single sprite from turning back to index -1; with three sprites,
            // index 2 is followed by 1.
            if (m_PlayType == PlayFrameType.PingPong && m_Step > 0 && Last > 0)
            {
                // 往返：到尾后倒着播回第一帧
                m_Step = -1;
                Next = m_Index - 1;
            }
            else if (m_Loop)
            {
                m_Step = 1;
                // PingPong loops resume at index 1 because the backward pass just showed 0, giving
                // 0,1,2,1,0,1,2; Min keeps a single sprite at 0.
                Next = m_PlayType == PlayFrameType.PingPong ? System.Math.Min(1, Last) : 0;
            }
            else
            {
                End();
                return;
            }
        }
        m_Index = Next;
        m_Image.sprite = m_SpriteList[m_Index];
    }

    /// <summary>
    /// 播完一次后的处理
    /// </summary>
    private void End()
    {
        m_IsPlaying = false;
        if (m_EndType == PlayFrameEndType.Disable)
        {
            gameObject.SetActive(false);
        }
        else if (m_EndType == PlayFrameEndType.Destroy)
        {
            Destroy(gameObject);
        }
    }
}
