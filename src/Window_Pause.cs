/*
 * Pause overlay. Open swaps the bottom banner ad for the medium one, freezes game time and
 * refreshes its button label when the language has changed. Close reverses the banner swap and
 * resumes time only if neither the setting window nor the tip window is still showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Pause : WindowBase
{
    public Text m_ContinueText;

    /// <summary>
    /// -1 makes the first Open always refresh the label. After that, the label is refreshed only
    /// when GameDataManager.Language differs from the one last applied.
    /// </summary>
    private int m_LanguageNow = -1;

    public override void Open()
    {
        base.Open();
        AdManager.Instance.m_BannerDown.Hide();
        AdManager.Instance.m_BannerMed.Show();
        Time.timeScale = 0;
        if(m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
    }

    public void RefreshLanguage()
    {
        m_ContinueText.SetText(LanguageID.BtnContinue);
        m_LanguageNow = GameDataManager.Language;
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.m_BannerMed.Hide();
        if (AdManager.Instance.m_LoadedDown)
        {
            AdManager.Instance.m_BannerDown.Show();
        }

        // The setting and tip windows both freeze time themselves. If either is still active,
        // timeScale is left at 0 so closing the pause does not unfreeze the game beneath them.
        Window_Setting Set = WindowManager.Instance.GetWindow<Window_Setting>(WindowName.Window_Setting);
        if (Set != null && Set.gameObject.activeInHierarchy)
        {
            return;
        }
        Window_Tip Tip = WindowManager.Instance.GetWindow<Window_Tip>(WindowName.Window_Tip);
        if (Tip != null && Tip.gameObject.activeInHierarchy)
        {
            return;
        }
        Time.timeScale = 1;		//继续
    }
}
