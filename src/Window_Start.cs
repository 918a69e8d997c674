/*
 * Title screen with a level picker built from two cards. Init creates paused swap tweens for each
 * card. Open shows the saved level, clamped to 9, and loads the title art for the current
 * language. Btn_Next plays a swap between the front and back card, moves m_LevelIndex, flips
 * m_SideIndex and rewrites the card that is now in front through RefreshLevel. Index 10 or more
 * shows the "development" card and stops StartMission from running.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Start : WindowBase {
    /// <summary>
    /// -1 makes the first Open always refresh the card.
    /// </summary>
    private int m_LevelIndex = -1;
    public Image m_Title;
    public Image m_Next;
    public Image m_Pre;
    public Image[] m_Sign;
    public Text[] m_ExamText;
    public RectTransform[] m_ExamTrans;
    private Tweener[] m_NextTweeners;
    private Tweener[] m_PreTweeners;
    /// <summary>
    /// Holds which of the two cards, 0 or 1, is currently the front one. RefreshLevel writes into
    /// the text and sign of that card.
    /// </summary>
    private int m_SideIndex = 0;
    private int m_LanguageNow = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_NextTweeners = new Tweener[2];
        m_PreTweeners = new Tweener[2];
        // Each tween moves a card to the given point and back, taking 0.1 on each leg.
        // OnStepComplete restacks the card when the legs finish, so it ends in its old place but
        // behind (Next) or in front (Pre) of the other card.
        m_NextTweeners[0] = m_ExamTrans[0].DOAnchorPos(new Vector2(-111, 193), 0.1f).OnStepComplete(() =>
        {
            m_ExamTrans[0].SetAsFirstSibling();
        }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        m_NextTweeners[1] = m_ExamTrans[1].DOAnchorPos(new Vector2(-111, 193), 0.1f).OnStepComplete(() =>
        {
            m_ExamTrans[1].SetAsFirstSibling();
        }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        m_PreTweeners[0] = m_ExamTrans[0].DOAnchorPos(new Vector2(108, 73), 0.1f).OnStepComplete(() =>
        {
            m_ExamTrans[0].SetAsLastSibling();
        }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        m_PreTweeners[1] = m_ExamTrans[1].DOAnchorPos(new Vector2(108, 73), 0.1f).OnStepComplete(() =>
        {
            m_ExamTrans[1].SetAsLastSibling();
        }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();
        if (m_LevelIndex != GameDataManager.LevelNow)
        {
            m_LevelIndex = GameDataManager.LevelNow;
            // A saved progress of 10 after the final level is clamped. The picker opens on the
            // last playable level instead of the development card.
            if (m_LevelIndex >= 10)
            {
                m_LevelIndex = 9;
            }
            RefreshLevel(m_LevelIndex, m_SideIndex);
        }
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
    }

    /// <summary>
    /// 刷新语言
    /// </summary>
    private void RefreshLanguage()
    {
        m_LanguageNow = GameDataManager.Language;
        m_Title.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "title" + m_LanguageNow);
    }

    /// <summary>
    /// 刷新关卡
    /// </summary>
    /// <param name="LevelIndex"></param>
    /// <param name="SideIndex"></param>
    private void RefreshLevel(int LevelIndex, int SideIndex)
    {
        if (LevelIndex >= 10)
        {
            m_ExamText[SideIndex].SetText(LanguageID.Development);
            m_Next.enabled = m_Sign[SideIndex].enabled = false;
        }
        else
        {
            //先读取标题
            m_ExamText[SideIndex].text = LanguageManager.Instance.GetString(LanguageID.Exam).Replace("[index]", (LevelIndex + 1).ToString()).Replace("\\n", "\n");
            // The forward arrow and the cleared sign appear only for levels already passed (saved
            // progress above this index). This prevents paging past the first uncleared level.
            if (GameDataManager.LevelNow > LevelIndex)
            {
                m_Next.enabled = m_Sign[SideIndex].enabled = true;
            }
            else
            {
                m_Next.enabled = m_Sign[SideIndex].enabled = false;
            }
        }
        // The back arrow is hidden on the first level, index 0.
        if (LevelIndex <= 0)
        {
            m_Pre.enabled = false;
        }
        else
        {
            m_Pre.enabled = true;
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void Btn_StartGame()
    {
        if (m_LevelIndex >= 10)
        {
            return;
        }

        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.StartMission(m_LevelIndex);
    }

    /// <summary>
    /// 下一个关卡
    /// </summary>
    public void Btn_Next(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Finishing every swap tween first snaps any card still moving to its end state. A quick
        // second tap then starts from a settled layout.
        m_NextTweeners[0].Complete();
        m_NextTweeners[1].Complete();
        m_PreTweeners[0].Complete();
        m_PreTweeners[1].Complete();
        m_LevelIndex += value;
        // Example: with card 0 in front, moving forward plays Next on card 0, sending it behind.
        // Moving back plays Pre on card 1, bringing it forward. Either way card 1 becomes the
        // front card and gets the new level's text.
        int SideIndex = (m_SideIndex + 1) % 2;

        if (value > 0)
        {
            m_NextTweeners[m_SideIndex].Restart();
        }
        else
        {
            m_PreTweeners[SideIndex].Restart();
        }
        m_SideIndex = SideIndex;
        RefreshLevel(m_LevelIndex, m_SideIndex);
    }

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Application.OpenURL(AppConst.LikeUrl);
    }

    public void Btn_Purchase()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowPurchase();
    }

    public void Btn_UnLockAll()
    {
        //全部解锁
        m_LevelIndex = GameDataManager.LevelNow = 10;
        RefreshLevel(10, m_SideIndex);
    }

    public void Btn_Clear()
    {
        // Deletes the stored file named "Setting" through FileManager.
        FileManager.DeleteFile("Setting");
    }

    /// <summary>
    /// 打开控制台
    /// </summary>
    public void Btn_OpenConsolo()
    {
        // Only acts if a LogToScreen component sits on the GameManager object. Setting its flag
        // makes it draw its window.
        LogToScreen drawWindow = GameManager.Instance.gameObject.GetComponent<LogToScreen>();
        if (drawWindow != null)
        {
            drawWindow.m_DrawWindow = true;
        }
    }
}
