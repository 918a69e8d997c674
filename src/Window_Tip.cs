/*
 * Answer picture for the current level, loaded by name from the textures bundle. Opened over the
 * result screen, it hides the medium banner. Opened during play, it closes the settings window and
 * freezes time. Close undoes whichever of the two cases applies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Tip : WindowBase
{
    public Image m_TipPic;
    public RectTransform m_ContentTrans;

    public override void Open()
    {
        base.Open();
        Window_Result Result = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
        // Time is not frozen over the result screen, because Window_Result.Open has already set it
        // back to 1.
        if (Result != null && Result.gameObject.activeInHierarchy)
        {
            AdManager.Instance.m_BannerMed.Hide();
        }
        else
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Setting);
            Time.timeScale = 0;
        }
        // The sprite name is "Tip" plus the level index, so the level at index 3 loads "Tip3".
        // SetNativeSize fits the image to that sprite.
        m_TipPic.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Tip" + (int)LevelManager.Instance.m_LevelNow.m_LevelName);
        m_TipPic.SetNativeSize();
        // Scrolls the content back to its origin so each opening starts at the top of the picture.
        m_ContentTrans.anchoredPosition = Vector2.zero;
    }

    public override void Close()
    {
        base.Close();
        Window_Result Result = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
        // The same check as in Open decides whether to restore the banner or to resume time.
        if (Result != null && Result.gameObject.activeInHierarchy)
        {
            AdManager.Instance.m_BannerMed.Show();
        }
        else
        {
            Time.timeScale = 1;		//继续
        }
    }
}
