/*
 * Manages the current level and the panels and pop-ups over it, attached to the GameManager
 * object. Init preloads every LevelName prefab asynchronously into a cache. OpenLevel closes the
 * current mission, then builds the requested level under the level panel, loading the prefab
 * synchronously if it is not cached yet. Panels close in reverse order through a stack, and
 * pop-ups through m_OpenedPops, whose last entry ClosePop closes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    private static LevelManager m_Instance;
    public static LevelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<LevelManager>();
            }
            return m_Instance;
        }
    }

    public RectTransform m_LevelPanel { get; private set; }
    public RectTransform m_PopPanel { get; private set; }
    public LevelBase m_LevelNow { get; private set; }

    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
    private Dictionary<LevelName, LevelBase> m_LevelDic = new Dictionary<LevelName, LevelBase>();
    private Dictionary<string, GameObject> m_LevelPrefabDic = new Dictionary<string, GameObject>();

    private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();
    private List<PopBase> m_OpenedPops = new List<PopBase>();

    public void Init()
    {
        m_LevelPanel = UIRoot.Instance.m_LevelPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;

        // The lock guards the cache shared with OpenLevel. The ContainsKey check skips prefabs
        // that OpenLevel has already loaded synchronously.
        LoadFinishCallBack LoadFinishCallBack = new LoadFinishCallBack(asset =>
        {
            lock (m_LevelPrefabDic)
            {
                if (m_LevelPrefabDic.ContainsKey(asset.name)) { return; }
                m_LevelPrefabDic.Add(asset.name, asset as GameObject);
            }
        });

        string[] LevelNames = System.Enum.GetNames(typeof(LevelName));
        for (int i = 0; i < LevelNames.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, LevelNames[i], LoadFinishCallBack));
        }
    }

    public void OpenLevel(LevelName Name)
    {
        // CloseMissionNow clears m_LevelDic, so after an open level the lookup below misses and a
        // fresh instance is built.
        if (m_LevelNow != null)
        {
            CloseMissionNow();
        }

        LevelBase Level;
        if (!m_LevelDic.TryGetValue(Name, out Level))
        {
            GameObject Prefab;
            lock (m_LevelPrefabDic)
            {
                if (!m_LevelPrefabDic.TryGetValue(Name.ToString(), out Prefab))
                {
                    Prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_LevelPrefabDic.Add(Name.ToString(), Prefab);
                }
            }
            Level = Instantiate(Prefab).GetComponent<LevelBase>();
            Level.transform.SetParent(m_LevelPanel, false);
            Level.Init(Name);
            m_LevelDic.Add(Name, Level);
        }
        m_LevelNow = Level;
        Level.Open();
    }

    public void OpenPanel(PanelBase PanelBase)
    {
        m_PanelCloseStacks.Push(PanelBase);

        // Index 0 of m_IsDrakOpenClose selects a black fade for opening and index 1 for closing.
        // With the fade, Open runs inside the ShowBlack callback before HideBlack.
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack();
            });
        }
        else
        {
            PanelBase.Open();
        }
    }

    public void ClosePanel()
    {
        // Each call must pair with an earlier OpenPanel, since popping an empty stack throws.
        PanelBase PanelBase = m_PanelCloseStacks.Pop();

        if (PanelBase.m_IsDrakOpenClose[1])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack();
            });
        }
        else
        {
            PanelBase.Close();
        }
    }

    public void OpenPop(PopBase PopBase)
    {
        // Pops are registered by GameObject name, and only the first pop with a given name is
        // reparented.
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }
        // Remove followed by Add moves a reopened pop to the end, so it is the next one ClosePop
        // closes.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);
        PopBase.Open();
        UIRoot.Instance.ShowPops();
    }

    public void OpenBagPop(string BagPopName)
    {
        BagPopBase Pop;
        if (!m_BagPopDic.TryGetValue(BagPopName, out Pop))
        {
            var Prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            Pop = Instantiate(Prefab).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, Pop);
            Pop.Init(BagPopName);
            Pop.transform.SetParent(m_PopPanel, false);
        }
        m_OpenedPops.Remove(Pop);
        m_OpenedPops.Add(Pop);
        Pop.Open();
        UIRoot.Instance.ShowPops();
    }

    public void CloseMissionNow()
    {
        // Needs a current level. It is closed first, then every cached level and pop-up, the
        // current one included, is destroyed.
        m_LevelNow.Close();

        foreach (var level in m_LevelDic.Values)
        {
            Destroy(level.gameObject);
        }
        foreach (var pop in m_PopDic.Values)
        {
            Destroy(pop.gameObject);
        }
        foreach (var bagpop in m_BagPopDic.Values)
        {
            Destroy(bagpop.gameObject);
        }
        m_PopDic.Clear();
        m_BagPopDic.Clear();
        m_LevelDic.Clear();
        m_LevelNow = null;
    }

    public void ClosePop()
    {
        // With no open pops, indexing at -1 throws. The overlay hides once the last pop closes.
        m_OpenedPops[m_OpenedPops.Count - 1].Close();
        m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
        }
    }

    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count > 0)
        {
            m_PanelCloseStacks.Pop().Close();
        }
    }

    public void CloseAllPop()
    {
        // Closes pops in opening order, then hides the overlay even if none were open.
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    public void ClearAll()
    {
        // Works like CloseMissionNow but neither closes the current level nor clears m_LevelNow.
        foreach (var level in m_LevelDic)
        {
            Destroy(level.Value.gameObject);
        }
        foreach (var bagpop in m_BagPopDic)
        {
            Destroy(bagpop.Value.gameObject);
        }
        foreach (var pop in m_PopDic)
        {
            Destroy(pop.Value.gameObject);
        }
        m_BagPopDic.Clear();
        m_LevelDic.Clear();
        m_PopDic.Clear();
    }

    /// <summary>
    /// Removing the entry makes the next OpenBagPop with this name load a new instance.
    /// </summary>
    public void DestroyBagPop(string Name)
    {
        BagPopBase Pop;
        if (m_BagPopDic.TryGetValue(Name, out Pop))
        {
            Destroy(Pop.gameObject);
            m_BagPopDic.Remove(Name);
        }
    }
}
