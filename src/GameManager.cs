/*
 * Boots the game. Awake records the singleton, sets frame and background options, and starts an
 * async load of every asset bundle. A coroutine then polls until loading ends and calls Init. Init
 * creates the UI root, loads data, initialises the other managers and shows the start window with
 * music. The remaining methods move between the start screen and a level by switching windows
 * through WindowManager and LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    void Awake()
    {
        // This is set first because CoroutineManager, LevelManager and SoundManager attach
        // themselves to this object through GameManager.Instance.
        Instance = this;
        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;

        AssetBundleManager.Instance.Init();
        foreach (AssetBundleNames item in System.Enum.GetValues(typeof(AssetBundleNames)))
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync(item);
        }
        StartCoroutine(WaitForLoadAllAssetBundles());
    }

    public void Init()
    {
        var Prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot");
        // The UI root comes first, since LevelManager.Init reads its level and pop panels from
        // UIRoot.Instance.
        Instantiate(Prefab).GetComponent<UIRoot>().Init();

        // Data loads before LanguageManager and SoundManager, which read the Language and Sound
        // settings from it.
        GameDataManager.Init();

        LanguageManager.Instance.Init();
        SoundManager.Instance.Init();
        WindowManager.Instance.Init();
        LevelManager.Instance.Init();
        IAPManager.Instance.Init();
        AdManager.Instance.Init();

        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
    }

    public void StartMission(int LevelIndex)
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        LevelManager.Instance.OpenLevel((LevelName)LevelIndex);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
    }

    /// <summary>
    /// 直接跳转场景
    /// </summary>
    /// <param name="LevelIndex"></param>
    public void GoTo(int LevelIndex)
    {
        LevelManager.Instance.OpenLevel((LevelName)LevelIndex);
    }

    public void BackToStart()
    {
        LevelManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    void OnApplicationPause(bool value)
    {
        // On pausing, the pause window opens only when the ad flag is set, no purchase is in
        // progress, and neither a result nor a pause window is already showing.
        if (value && AdManager.Instance.m_LoadedMed && !IAPManager.Instance.m_IsPurchasing)
        {
            var ResultWindow = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
            if (ResultWindow != null && ResultWindow.gameObject.activeInHierarchy)
            {
                return;
            }
            var PauseWindow = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
            if (PauseWindow != null && PauseWindow.gameObject.activeInHierarchy)
            {
                return;
            }
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        }
    }

    private IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            // Yields one frame per check.
            yield return 0;
        }
        Init();
    }
}
