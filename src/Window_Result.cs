/*
 * End-of-level screen. RefreshLanguage builds two paused letter-drop animations, one for the
 * success title and one for the failure title. It does this by cloning a text prefab for each
 * character and staggering their fall into place. Success or Failed then picks the background
 * colour, shows the matching title, rewinds the other animation and restarts its own. Open and
 * Close swap banner ads, and the buttons move to the next level, replay, return to the start
 * screen or reach the answer through a purchase, an ad or a rating prompt.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Result : WindowBase
{
    public Image m_Bg;
    public Text m_NextText;
    public Text m_RestartText;
    public Text m_TipText;
    public Text m_OtherText;
    public Text m_SampleText;
    public GameObject[] m_ResultGos;
    public GameObject m_NextGo;
    public GameObject m_TextPrefab;
    /// <summary>
    /// Index 0 colours the success background and index 1 the failure background, matching how
    /// Success and Failed read it.
    /// </summary>
    public Color[] m_BgColors = new Color[2] { new Color(0.96f, 0.58f, 0.44f, 1), new Color(0.55f, 0.78f, 0.96f) };

    private RectTransform[] m_SuccessResultTrans;
    private RectTransform[] m_FailedResultTrans;
    /// <summary>
    /// Index 0 holds the success letters and index 1 the failure letters. Each container is resized
    /// to the full title width.
    /// </summary>
    public RectTransform[] m_ResultContents;

    //失败或胜利的文字动画
    private Sequence[] m_ResultTween;

    private int m_LanguageNow = -1;

    public override void Open()
    {
        base.Open();
        // Turning off raycasts on the loading background lets clicks reach this window. Time is
        // also set back to normal, since pause or setting may have frozen it.
        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        Time.timeScale = 1;
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
        AdManager.Instance.m_BannerDown.Hide();
        if (AdManager.Instance.m_LoadedMed)
        {
            AdManager.Instance.m_BannerMed.Show();
        }
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.m_BannerMed.Hide();
        if (AdManager.Instance.m_LoadedDown)
        {
            AdManager.Instance.m_BannerDown.Show();
        }
    }

    public void RefreshLanguage()
    {
        m_NextText.SetText(LanguageID.BtnNextLevel);
        m_RestartText.SetText(LanguageID.BtnReStart);
        m_OtherText.SetText(LanguageID.BtnOtherLevel);
        m_TipText.SetText(LanguageID.BtnGetAnswer);
        // On a later language change, the old sequences are killed and every old letter object is
        // destroyed before new ones are built. The first call only allocates the two-slot array.
        if (m_ResultTween != null && m_ResultTween[0] != null)
        {
            m_ResultTween[0].Kill();
            m_ResultTween[1].Kill();
            for (int i = 0; i < m_SuccessResultTrans.Length; i++)
            {
                GameObject.Destroy(m_SuccessResultTrans[i].gameObject);
            }
            for (int i = 0; i < m_FailedResultTrans.Length; i++)
            {
                GameObject.Destroy(m_FailedResultTrans[i].gameObject);
            }
        }
        else
        {
            m_ResultTween = new Sequence[2];
        }
        m_ResultTween[0] = DOTween.Sequence().SetAutoKill(false).Pause();
        m_ResultTween[1] = DOTween.Sequence().SetAutoKill(false).Pause();

        // The whole string is put in the hidden sample Text so its preferredWidth gives the
        // container width. Each character then gets its own clone.
        string res = LanguageManager.Instance.GetString(LanguageID.ResultSuccess);
        m_SampleText.text = res;
        m_SuccessResultTrans = new RectTransform[res.Length];
        m_ResultContents[0].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        float anchorX = 0;
        // Worked example: a 4-character title with ResultTitleTime 1 gives each letter a fall time
        // of 0.25. Each letter starts 0.125 after the previous one, so the last finishes at 0.375
        // + 0.25 = 0.625.
        float time = AppConst.ResultTitleTime / res.Length;
        float interval = time / 2;
        for (int i = 0; i < res.Length; i++)
        {
            RectTransform rt = GameObject.Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            rt.SetParent(m_ResultContents[0], false);
            Text text = rt.GetComponent<Text>();
            text.text = res[i].ToString();
            // Letters start 300 units above their resting row. Each x position is the sum of the
            // widths of the letters before it, so the row reads left to right without overlap.
            rt.anchoredPosition = new Vector2(anchorX, 300);
            anchorX += text.preferredWidth;
            m_SuccessResultTrans[i] = rt;
        }
        for (int i = 0; i < m_SuccessResultTrans.Length; i++)
        {
            // Each letter falls to y = 0 at its staggered start time. OutBack gives a small
            // overshoot before it settles.
            m_ResultTween[0].Insert(i * interval, m_SuccessResultTrans[i].DOAnchorPosY(0, time).SetEase(Ease.OutBack));
        }
        res = LanguageManager.Instance.GetString(LanguageID.ResultFailed);
        m_SampleText.text = res;
        m_FailedResultTrans = new RectTransform[res.Length];
        m_ResultContents[1].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        anchorX = 0;
        time = AppConst.ResultTitleTime / res.Length;
        interval = time / 2;
        for (int i = 0; i < res.Length; i++)
        {
            RectTransform rt = GameObject.Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            rt.SetParent(m_ResultContents[1], false);
            Text text = rt.GetComponent<Text>();
            text.text = res[i].ToString();
            rt.anchoredPosition = new Vector2(anchorX, 300);
            anchorX += text.preferredWidth;
            m_FailedResultTrans[i] = rt;
        }
        for (int i = 0; i < m_FailedResultTrans.Length; i++)
        {
            m_ResultTween[1].Insert(i * interval, m_FailedResultTrans[i].DOAnchorPosY(0, time).SetEase(Ease.OutBack));
        }
        // The sample Text is emptied so it is not drawn once its measurements have been used.
        m_SampleText.text = string.Empty;
        m_LanguageNow = GameDataManager.Language;
    }

    /// <summary>
    /// 失败显示信息
    /// </summary>
    public void Failed()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_failed);
        m_Bg.color = m_BgColors[1];
        m_ResultGos[0].SetActive(false);
        m_ResultGos[1].SetActive(true);
        // Rewinding the success sequence returns its letters to their raised start positions.
        // Restarting the failure sequence replays the drop from the top.
        m_ResultTween[0].Rewind(true);
        m_ResultTween[1].Restart(true);
    }

    /// <summary>
    /// 显示成功信息
    /// </summary>
    public void Success()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_success);
        // Progress is saved as the index after the level just cleared. Window_Start reads this to
        // mark cleared levels and pick the level to show.
        GameDataManager.LevelNow = (int)LevelManager.Instance.m_LevelNow.m_LevelName + 1;
        m_Bg.color = m_BgColors[0];
        m_ResultGos[0].SetActive(true);
        m_ResultGos[1].SetActive(false);
        m_ResultTween[1].Rewind(true);
        m_ResultTween[0].Restart(true);

        // Indexes run up to 9. Clearing the level at index 9 makes the next index 10, so the Next
        // button is hidden.
        if ((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1 >= 10)
        {
            m_NextGo.SetActive(false);
        }
        else
        {
            m_NextGo.SetActive(true);
        }
    }

    #region 按钮事件
    /// <summary>
    /// 下一关
    /// </summary>
    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        //打开下一个关卡
        LevelManager.Instance.OpenLevel((LevelName)((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1));
        Close();
    }

    /// <summary>
    /// 直接告诉我答案
    /// </summary>
    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // The medium banner is hidden while a dialog or the tip window sits over the result. If
        // the dialog path is taken, the close callback below shows it again.
        AdManager.Instance.m_BannerMed.Hide();
        if (GameDataManager.GetAllAnswer)
        {
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        }
        else
        {
            //计算应该获得的是评价窗口还是观看广告
            Window_CW CW = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            CW.ShowWatchAd();
            if (!GameDataManager.IsAppraise && (int)LevelManager.Instance.m_LevelNow.m_LevelName > 2)
            {
                // Seconds elapsed since 1970-01-01 in local time are compared with a fixed
                // threshold. The rating prompt also requires a level index above 2 and no earlier
                // rating.
                DateTime StartTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                long Interval = (long)(System.DateTime.Now - StartTime).TotalSeconds;
                if (Interval > 1525615189)
                {
                    //显示评价窗口
                    CW.ShowAppraise();
                }
            }
            // This is set last because each Show call clears m_CloseCallback. It runs after either
            // button and restores the medium banner only if one has loaded.
            CW.m_CloseCallback = () =>
            {
                if (AdManager.Instance.m_LoadedMed)
                {
                    AdManager.Instance.m_BannerMed.Show();
                }
            };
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
    #endregion
}
