/*
 * Settings overlay shown during play. Open freezes time, sets the sound and vibration icons from
 * the saved flags, and relabels its buttons when the language has changed. The buttons toggle
 * sound and vibration, restart the level, return to the start screen, or open the answer through
 * the confirmation dialog. Close resumes time.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Setting : WindowBase {
    public Image m_Sound;
    public Image m_Shake;
    public Text m_TipText;
    public Text m_RestartText;
    public Text m_OtherText;
    public Sprite[] m_SoundSprites;
    public Sprite[] m_ShakeSprites;

    private int m_LanguageNow = -1;

    public override void Open()
    {
        base.Open();
        Time.timeScale = 0;
        // Sprite index 0 is the "on" icon and index 1 the "off" icon, in both icon arrays.
        if (GameDataManager.IsSoundOn)
        {
            m_Sound.sprite = m_SoundSprites[0];
        }
        else
        {
            m_Sound.sprite = m_SoundSprites[1];
        }
        if (GameDataManager.IsShakeOn)
        {
            m_Shake.sprite = m_ShakeSprites[0];
        }
        else
        {
            m_Shake.sprite = m_ShakeSprites[1];
        }
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
    }

    public void RefreshLanguage()
    {
        m_TipText.SetText(LanguageID.BtnGetAnswer);
        m_RestartText.SetText(LanguageID.BtnReStart);
        m_OtherText.SetText(LanguageID.BtnOtherLevel);
        m_LanguageNow = GameDataManager.Language;
    }

    public override void Close()
    {
        base.Close();
        // Unlike Window_Pause, this resumes time without checking whether other windows are still
        // open.
        Time.timeScale = 1;
    }

    #region 按钮部分
    /// <summary>
    /// 直接获得答案
    /// </summary>
    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        if (GameDataManager.GetAllAnswer)
        {
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        }
        else
        {
            // When the rating prompt qualifies, as in Window_Result, it is opened instead of the
            // ad offer. The early return stops the ad dialog from replacing it.
            if (!GameDataManager.IsAppraise && (int)LevelManager.Instance.m_LevelNow.m_LevelName > 2)
            {
                DateTime StartTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                long Interval = (long)(System.DateTime.Now - StartTime).TotalSeconds;
                if (Interval > 1525615189)
                {
                    //显示评价窗口
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraise();
                    return;
                }
            }
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchAd();
        }
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        //重新打开此关卡
        LevelManager.Instance.OpenLevel(LevelManager.Instance.m_LevelNow.m_LevelName);
        Close();
    }

    /// <summary>
    /// 返回主页面
    /// </summary>
    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.BackToStart();
        Close();
    }

    /// <summary>
    /// 开关声音
    /// </summary>
    public void Btn_Sound()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        if (GameDataManager.IsSoundOn)
        {
            GameDataManager.IsSoundOn = false;
            m_Sound.sprite = m_SoundSprites[1];
            // The saved flag, the icon and the volume change together, and the volume is set to
            // exactly 0 or 1.
            SoundManager.Instance.SetSoundVolume(0);
        }
        else
        {
            GameDataManager.IsSoundOn = true;
            m_Sound.sprite = m_SoundSprites[0];
            SoundManager.Instance.SetSoundVolume(1);
        }
    }

    public void Btn_Shake()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        if (GameDataManager.IsShakeOn)
        {
            GameDataManager.IsShakeOn = false;
            m_Shake.sprite = m_ShakeSprites[1];
        }
        else
        {
            GameDataManager.IsShakeOn = true;
            m_Shake.sprite = m_ShakeSprites[0];
            // A single vibration plays only when vibration is turned on, as feedback. Turning it
            // off gives none.
            ShakeUnility.Shake(0);
        }
    }

    #endregion
}
