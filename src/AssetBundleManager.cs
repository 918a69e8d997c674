/*
 * Loads and tracks Unity AssetBundles from a per-platform folder under StreamingAssets and serves
 * assets and scenes from them. Init must run first: it builds the folder path that every load
 * method prefixes to the bundle file name. Synchronous loads go straight into
 * m_LoadedAssetBundles. Async loads wait in m_AssetBundleRequests until Update sees them finish
 * and moves them across. Asset and scene loads only proceed for bundles already in
 * m_LoadedAssetBundles; the async ones return null otherwise. Scenes are then loaded by name
 * through SceneManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// AssetBundle管理
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Created lazily by Instance on first access, so GameManager.Instance must already exist by
    /// then.
    /// </summary>
    private static AssetBundleManager m_Instance;

    /// <summary>
    /// 获取AssetBundleManager实例
    /// </summary>
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // The manager is added as a component on the GameManager object, so its Update
                // runs as long as that object stays active.
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// AssetBundle的根目录
    /// </summary>
    public const string AssetBundlesFolderName = "AssetBundles";

    /// <summary>
    /// AssetBundle路径
    /// </summary>
    private string m_LoadingAssetPath;

    /// <summary>
    /// AssetBundleManifest所对应的AssetBunle
    /// </summary>
    private AssetBundleManifest m_AssetBundleManifest = null;

    /// <summary>
    /// 已加载的LoadedAssetBundle
    /// </summary>
    private Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();

    /// <summary>
    /// 正在加载的AssetBundleCreateRequest
    /// </summary>
    private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    /// <summary>
    /// 返回一个bool值，用于判断是否正在加载AssetBundle
    /// </summary>
    public bool IsLoadAssetBundle { get { return m_AssetBundleRequests.Count > 0; } }

    /// <summary>
    /// 获取平台名
    /// </summary>
    /// <returns></returns>
    public static string GetPlatformName()
    {
        // The result names both the subfolder and the manifest bundle file inside it, so it must
        // match the bundle build output for that platform.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";

            case RuntimePlatform.IPhonePlayer:
                return "iOS";

            case RuntimePlatform.WebGLPlayer:
                return "WebGL";

            case RuntimePlatform.WindowsPlayer:
                return "Windows";

            case RuntimePlatform.OSXPlayer:
                return "OSX";

            // The editor falls through here too, so play mode in the editor reads the Android
            // bundles.
            default: // 编辑器及其他平台使用Android的AssetBundle
                return "Android";
        }
    }

    /// <summary>
    /// 获取已加载的LoadedAssetBundle
    /// </summary>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="LoadedAssetBundle">LoadedAssetBundle</param>
    /// <returns>是否已加载LoadedAssetBundle</returns>
    public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
    {
        // TryGetValue overwrites this anyway; the result is null exactly when false is returned.
        LoadedAssetBundle = null;
        if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 初始化AssetBundleManager
    /// </summary>
    public void Init()
    {
        // The path ends up as StreamingAssets/AssetBundles/<platform>/ with a trailing slash, so
        // bundle names can be appended directly.
        m_LoadingAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, AssetBundlesFolderName);
        m_LoadingAssetPath = System.IO.Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
        // The manifest bundle file carries the platform name itself, for example
        // <root>/AssetBundles/Android/Android.
        var ManifestBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName());
        m_AssetBundleManifest = ManifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        // Unload(false) frees the bundle but keeps the manifest object already loaded from it, so
        // m_AssetBundleManifest stays usable.
        ManifestBundle.Unload(false);
    }

    /// <summary>
    /// 异步加载AssetBundle
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
    {
        // An already loaded bundle yields null rather than a request, so callers must handle null
        // as already available.
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return null;
        }
        AssetBundleCreateRequest Request;
        // A bundle still in flight returns its existing request, so two calls for one bundle never
        // start two loads.
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out Request))
        {
            return Request;
        }
        // The enum's name becomes the file name; for a value named Level the path is
        // <root>/Android/Level.unity3d on Android.
        Request = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName + ".unity3d");
        m_AssetBundleRequests.Add(assetBundleName, Request);
        return Request;
    }

    /// <summary>
    /// 加载AssetBundle
    /// </summary>
    /// <param name="assetBundleName">AssetBundle名</param>
    public void LoadAssetBundle(AssetBundleNames assetBundleName)
    {
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return;
        }
        AssetBundleCreateRequest Request;
        // A pending async load makes this return without waiting, so the bundle is not in
        // m_LoadedAssetBundles until Update moves it there.
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out Request))
        {
            return;
        }

        var AssetBundle = UnityEngine.AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName + ".unity3d");
        // Wraps the bundle straight away; there is no request entry, so IsLoadAssetBundle is not
        // affected.
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(AssetBundle));
    }

    private void Update()
    {
        // Finished keys are collected first and removed afterwards, because a Dictionary cannot be
        // modified while it is being enumerated.
        List<AssetBundleNames> Keys = new List<AssetBundleNames>();
        foreach (var Request in m_AssetBundleRequests)
        {
            if (Request.Value.isDone)
            {
                // Dictionary.Add throws if the key is already present, so each bundle must only
                // ever be in one of the two dictionaries.
                m_LoadedAssetBundles.Add(Request.Key, new LoadedAssetBundle(Request.Value.assetBundle));
                Keys.Add(Request.Key);
            }
        }

        for (int i = 0; i < Keys.Count; i++)
        {
            // Once removed, the bundle counts as loaded, and IsLoadAssetBundle turns false when no
            // other request remains.
            m_AssetBundleRequests.Remove(Keys[i]);
        }
    }


    /// <summary>
    /// 加载AssetBundle里的Asset
    /// </summary>
    /// <typeparam name="T">要加载的Asset类型</typeparam>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="AssetName">Asset名</param>
    /// <returns>要加载的Asset</returns>
    public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
    {
        LoadedAssetBundle LoadedAssetBundle;
        // Only bundles already moved into the loaded dictionary are searched; one still loading
        // asynchronously counts as missing here.
        if (GetLoadedAssetBundle(AssetBundleName, out LoadedAssetBundle))
        {
            return LoadedAssetBundle.m_AssetBundle.LoadAsset<T>(AssetName);
        }

        // This logs when the bundle itself is not loaded; an asset missing from a loaded bundle
        // gives null from Unity's LoadAsset without this log.
        Debug.LogError("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName.ToString());
        return null;
    }

    /// <summary>
    /// 异步加载AssetBundle里的Asset
    /// </summary>
    /// <typeparam name="T">要加载的Asset类型</typeparam>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="AssetName">Asset名</param>
    /// <param name="CallBack">加载成功回调</param>
    /// <returns>加载进程</returns>
    public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : UnityEngine.Object
    {
        LoadAssetOperationBase LoadAssetOperation = null;
        LoadedAssetBundle LoadedAssetBundle;

        // With no loaded bundle the method returns null and logs nothing, unlike LoadAsset.
        if (GetLoadedAssetBundle(AssetBundleName, out LoadedAssetBundle))
        {
            // The Unity request and the callback are handed to LoadAssetOperation, which is
            // returned to the caller.
            LoadAssetOperation = new LoadAssetOperation(LoadedAssetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName), CallBack);
        }
        return LoadAssetOperation;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="AssetBundleName">场景所属的AssetBundle</param>
    /// <param name="LevelName">场景名</param>
    /// <param name="LoadMode">场景加载模式</param>
    public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
    {
        // The bundle is only checked for presence; the scene itself is looked up by name through
        // SceneManager.
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            SceneManager.LoadScene(LevelName, LoadMode);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
        }
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="AssetBundleName">场景所属的AssetBundle</param>
    /// <param name="LevelName">场景名</param>
    /// <param name="LoadMode">场景加载模式</param>
    public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single, Action CallBack = null)
    {
        LoadOperationBase LoadOperationBase = null;

        // A missing bundle logs an error and returns null, so callers must check the result before
        // using it.
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            LoadOperationBase = new LoadLevelOperation(LevelName, LoadMode, CallBack);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName.ToString());
        }
        return LoadOperationBase;
    }
}
