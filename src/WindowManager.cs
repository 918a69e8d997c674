/*
 * Creates UI windows from prefabs kept in an asset bundle, keeps one instance per WindowName, and
 * opens, closes or returns them. Init starts one asynchronous load per enum name to fill the
 * prefab cache. OpenWindow falls back to a synchronous load when a prefab has not arrived yet. It
 * then instantiates the prefab under the panel that matches the window's depth and calls Init once
 * before the first Open. The singleton is added to the GameManager's object on first access.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;

    /// <summary>
    /// Holds only windows already created. Entries are never removed here, so a closed window is
    /// reused by the next OpenWindow.
    /// </summary>
    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

	public void Init()
	{
		// Names already present are skipped, so a prefab loaded earlier by OpenWindow is not added
		// again, which would make Dictionary.Add throw.
		LoadFinishCallBack loadFinishCallBack = (UnityEngine.Object asset) => 
		{
			lock (m_WindowPrefabDic)
            {
				if (m_WindowPrefabDic.ContainsKey (asset.name))
                {
					return;
                }
				m_WindowPrefabDic.Add (asset.name, asset as GameObject);
            }
		};
		string[] names = System.Enum.GetNames (typeof(WindowName));
		for (int i = 0; i < names.Length; i++) 
		{
			// The cache is keyed by asset.name and OpenWindow looks up Name.ToString(), so each
			// prefab's name has to match its enum name.
			StartCoroutine (AssetBundleManager.Instance.LoadAssetAsync<GameObject> (AssetBundleNames.prefabs,names [i], loadFinishCallBack));
		}
	}   

    public T OpenWindow<T>(WindowName Name)where T : WindowBase
    {
        WindowBase windowBase;
        if (!m_WindowDic.TryGetValue(Name, out windowBase))
        {
            GameObject window;
            lock (m_WindowPrefabDic)
            {
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out window))
                {
                    window = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), window);
                }
            }
            windowBase = Instantiate(window).GetComponent<WindowBase>();
            // m_Depth is cast to an index into the UI root's panels, so its value must lie within
            // m_WindowPanels.
            windowBase.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)windowBase.m_Depth], false);
            m_WindowDic.Add(Name, windowBase);
            windowBase.Init(Name);
        }

        windowBase.Open();

        // Returns null if the component is not a T, though the window has still been opened.
        return windowBase as T;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase windowBase;
        if (!m_WindowDic.TryGetValue(Name, out windowBase))
        {
            return;
        }

        windowBase.Close();
    }

    public T GetWindow<T>(WindowName Name) where T :WindowBase
    {
        WindowBase windowBase;
        if (!m_WindowDic.TryGetValue(Name, out windowBase))
            return null;

        return windowBase as T;
    }
}
