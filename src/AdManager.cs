/*
 * Wraps AdMob and Unity Ads behind one component. Init starts both SDKs, builds one shared
 * AdRequest and two banner sizes, then loads a centered banner, a bottom banner and a rewarded
 * video. The AdMob event handlers only enqueue a MobInfo value under a lock. Update drains that
 * queue each frame, so banner flags, window updates, sound changes and reloads all happen in
 * Unity's frame loop. Failed loads retry after 3 seconds. ShowRewardAd tries AdMob first and then
 * a Unity Ads placement, muting sound until the close or result callback restores it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
    #region Instance

    private static AdManager m_Instance;

    /// <summary>
    /// Created lazily on first access by adding the component to GameManager's GameObject, so
    /// GameManager.Instance must already exist when this is first read.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    #endregion

    #region Private

    /// <summary>
    /// The reward action for the current show. It is replaced on each ShowRewardAd that actually
    /// shows an ad, and it is invoked on an AdMob Reward event or a Unity Ads Finished result.
    /// </summary>
    private System.Action m_RewardVideoFinish;

    /// <summary>
    /// Every access to this queue, in the handlers and in Update, locks on it, so enqueuing and
    /// draining never interleave.
    /// </summary>
    private Queue<MobInfo> m_AdmobInfos = new Queue<MobInfo>();//一个线程锁
    private RewardBasedVideoAd m_RewardVideo;
    internal BannerView m_BannerMed;
    internal BannerView m_BannerDown;
    /// <summary>
    /// Both flags are reset to false when their banner is rebuilt. They become true only once
    /// Update processes that banner's loaded event.
    /// </summary>
    internal bool m_LoadedMed;//MED的播报状态
    internal bool m_LoadedDown;//DOWN的播报状态
    private AdSize m_SizeMed;//Med大小
    private AdSize m_SizeDown;//Down大小
    private AdRequest m_Request;
    #endregion

    private enum MobInfo
    {
        RewardClosed, Reward, RewardLoadFailed,
        BannerDownLoaded, BannerDownLoadFailed, BannerMedLoaded, BannerMedLoadFailed
    }

    #region Unity

    /// <summary>
    /// Drains all queued events in arrival order while holding the lock; handlers that fire
    /// meanwhile wait until the drain ends.
    /// </summary>
    private void Update()
    {
        lock (m_AdmobInfos)
        {
            while (m_AdmobInfos.Count > 0)
            {
                switch (m_AdmobInfos.Dequeue())
                {
                    case MobInfo.RewardClosed:
                        // ShowRewardAd muted the sound, so closing restores the saved setting. The
                        // next video is then requested, so one is ready for the following show.
                        SoundManager.Instance.SetSoundVolume(GameDataManager.IsSoundOn ? 1 : 0);
                        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        break;
                    case MobInfo.Reward:
                        // Only the Reward event runs the callback. A Closed event on its own
                        // restores sound without calling it.
                        if (m_RewardVideoFinish != null)
                            m_RewardVideoFinish();
                        break;
                    case MobInfo.RewardLoadFailed:
                        // A repeated failure queues another retry, so loading keeps cycling every
                        // 3 seconds until a load succeeds.
                        CoroutineManager.Instance.DelayStart(3f, () =>
                        {
                            m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        });
                        break;
                    case MobInfo.BannerDownLoaded:
                        m_LoadedDown = true;
                        // Each time the bottom banner loads, UpBar is called on an existing bag
                        // window, whether or not the banner is then shown.
                        var bagWindow = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                        if (bagWindow != null)
                            bagWindow.UpBar();
                        var pauseWindow = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
                        // An active pause or result window keeps the banner hidden. This return
                        // leaves Update entirely, so events still queued behind this one wait for
                        // the next frame.
                        if (pauseWindow != null && pauseWindow.gameObject.activeInHierarchy) return;
                        var resultWindow = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
                        if (resultWindow != null && resultWindow.gameObject.activeInHierarchy) return;
                        m_BannerDown.Show();
                        break;
                    case MobInfo.BannerDownLoadFailed:
                        m_LoadedDown = false;
                        CoroutineManager.Instance.DelayStart(3f, () =>
                        {
                            LoadBannerDown();
                        });
                        break;
                    case MobInfo.BannerMedLoaded:
                        m_LoadedMed = true;
                        break;
                    case MobInfo.BannerMedLoadFailed:
                        m_LoadedMed = false;
                        CoroutineManager.Instance.DelayStart(3f, () =>
                        {
                            LoadBannerMed();
                        });
                        break;
                }
            }
        }
    }

    #endregion

    #region Public

    /// <summary>
    /// 完成开机加载
    /// </summary>
    public void Init()
    {
        Advertisement.Initialize(AppConst.UnityAdId, false);
        MobileAds.Initialize(AppConst.AdMobID);
        m_Request = new AdRequest.Builder().Build();//创建连接请求对象
        // Example: with m_AdScale 1 and Screen.dpi 320, dpi is 2, so the centered banner is
        // 300x250 and the bottom banner 320x50. Denser screens get proportionally smaller values.
        var dpi = Screen.dpi / 160f;
        m_SizeMed = new AdSize((int)(600f * UIRoot.Instance.m_AdScale / dpi), (int)(500f * UIRoot.Instance.m_AdScale / dpi));
        m_SizeDown = new AdSize((int)(640f * UIRoot.Instance.m_AdScale / dpi), (int)(100f * UIRoot.Instance.m_AdScale / dpi));
        //加载封面
        LoadBannerMed();
        //加载位底部的横幅
        LoadBannerDown();
        //加载视频
        LoadRewardVideo();
    }

    /// <summary>
    /// 加载奖励视频
    /// </summary>
    public void LoadRewardVideo()
    {
        // Uses the SDK's single rewarded-video instance. Later reloads are made in Update on
        // Closed or failed events, not through this method.
        m_RewardVideo = RewardBasedVideoAd.Instance;
        m_RewardVideo.OnAdClosed += OnMobRewardClosed;
        m_RewardVideo.OnAdRewarded += OnMobReward;
        m_RewardVideo.OnAdFailedToLoad += OnMobRewardLoadFailed;
        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
    }

    /// <summary>
    /// 加载强制播放管理
    /// </summary>
    public void LoadBannerMed()
    {
        // Destroys the previous center banner and builds a new view. The view is hidden right
        // after the load request and stays invisible until something calls Show on it.
        m_LoadedMed = false;
        if (m_BannerMed != null)
            m_BannerMed.Destroy();
        m_BannerMed = new BannerView(AppConst.BannerMedID, m_SizeMed, AdPosition.Center);
        m_BannerMed.OnAdLoaded += OnMobBannerMedLoaded;
        m_BannerMed.OnAdFailedToLoad += OnMobBannerMedLoadFailed;
        m_BannerMed.LoadAd(m_Request);
        m_BannerMed.Hide();
    }

    /// <summary>
    /// 加载底部播报区域
    /// </summary>
    public void LoadBannerDown()
    {
        // Same rebuild as LoadBannerMed. Unlike the center banner, Update shows this one once it
        // loads, unless a pause or result window is active.
        m_LoadedDown = false;
        if (m_BannerDown != null)
            m_BannerDown.Destroy();
        m_BannerDown = new BannerView(AppConst.BannerDownID, m_SizeDown, AdPosition.Bottom);
        m_BannerDown.OnAdLoaded += OnMobBannerDownLoaded;
        m_BannerDown.OnAdFailedToLoad += OnMobBannerDownLoadFailed;
        m_BannerDown.LoadAd(m_Request);
        m_BannerDown.Hide();
    }

    /// <summary>
    /// 显示奖励视频
    /// </summary>
    /// <param name="FinishCallBack"></param>
    public void ShowRewardAd(System.Action FinishCallBack = null)
    {
        // If neither network has an ad ready, the method returns before storing the callback or
        // muting sound, so the caller's action never runs.
        if (m_RewardVideo.IsLoaded())
        {
            m_RewardVideo.Show();
        }
        else if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            var option = new ShowOptions();
            option.resultCallback = HandleShowResult;
            Advertisement.Show(AppConst.UnityRewardPlaceId, option);
        }
        else
        {
            return;
        }
        m_RewardVideoFinish = FinishCallBack;
        SoundManager.Instance.SetSoundVolume(0f);
    }

    /// <summary>
    /// Only a Finished result runs the reward callback; Finished, Failed and Skipped all restore
    /// the volume from the saved sound setting.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (m_RewardVideoFinish != null)
                    m_RewardVideoFinish();
                SoundManager.Instance.SetSoundVolume(GameDataManager.IsSoundOn ? 1 : 0);
                break;
            case ShowResult.Failed:
                SoundManager.Instance.SetSoundVolume(GameDataManager.IsSoundOn ? 1 : 0);
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.SetSoundVolume(GameDataManager.IsSoundOn ? 1 : 0);
                break;
            default:
                break;
        }
    }

    #endregion

    #region Admob监听

    /// <summary>
    /// Each AdMob handler only enqueues its event under the lock; Update does the actual work.
    /// </summary>
    public void OnMobRewardClosed(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardClosed);
        }
    }

    public void OnMobReward(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.Reward);
        }
    }

    public void OnMobRewardLoadFailed(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoadFailed);
        }
    }

    public void OnMobBannerDownLoaded(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoaded);
        }
    }

    public void OnMobBannerDownLoadFailed(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoadFailed);
        }
    }

    public void OnMobBannerMedLoaded(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded);
        }
    }

    public void OnMobBannerMedLoadFailed(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed);
        }
    }

    #endregion

    #region AdmobID
    /// <summary>
    /// Gets the current activity's ContentResolver and reads the Android ID from Settings.Secure.
    /// It returns the MD5 hex of that ID in upper case and works only on Android.
    /// </summary>
    public static string GetAdMobID()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        //获取ContentResolver对象
        AndroidJavaObject ContentResolverObject = jo.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaObject Secure = new AndroidJavaObject("android.provider.Settings$Secure");
        //获取AndroidId
        string AndroidId = Secure.CallStatic<string>("getString", ContentResolverObject, "android_id");
        return Md5Sum(AndroidId).ToUpper();
    }

    /// <summary>
    /// Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two lowercase hex digits;
    /// for example, byte 10 gives "a", which PadLeft turns into "0a".
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        string hashString = "";
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        // Sixteen two-digit pairs already make 32 characters, so this pad leaves the length
        // unchanged.
        return hashString.PadLeft(32, '0');
    }
    #endregion
}
