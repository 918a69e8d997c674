/*
 * Holds settings and the item table in static dictionaries. Settings are string pairs loaded from
 * the "Setting" file. Each typed property parses its string on read, and SaveSetting rewrites the
 * whole file as JSON on each write. Item rows come from the "BagItems" text asset, keyed by their
 * first column. Init must run before any property or lookup, because both dictionaries stay null
 * until then.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    public static Dictionary<string, string[]> m_BagItemDic { get; private set; }
    public static Dictionary<string, string> m_SettingDic { get; private set; }

    public static bool IsAppraise
    {
        // Unlike Sound and Shake, a missing key here falls back to an empty string, so the value
        // reads as false.
        get { return GetSetttingData("Appraise") == "True" ? true : false; }
        set { SaveSetting("Appraise", value.ToString()); }
    }

    public static bool IsSoundOn
    {
        get { return GetSetttingData("Sound", "True") == "True" ? true : false; }
        set { SaveSetting("Sound", value.ToString()); }
    }

    public static bool IsShakeOn
    {
        get { return GetSetttingData("Shake", "True") == "True" ? true : false; }
        set { SaveSetting("Shake", value.ToString()); }
    }

    public static int Language
    {
        // Reads -1 while no Language value has been stored.
        get { return int.Parse(GetSetttingData("Language", "-1")); }
        set { SaveSetting("Language", value.ToString()); }
    }

    public static int LevelNow
    {
        get { return int.Parse(GetSetttingData("LevelNow", "0")); }
        set
        {
            // Only increases are saved. With 5 stored, setting 3 or 5 does nothing and setting 6
            // writes 6, so the highest level reached is kept.
            if (value <= int.Parse(GetSetttingData("LevelNow", "0")))
            {
                return;
            }
            SaveSetting("LevelNow", value.ToString());
        }
    }

    public static bool GetAllAnswer
    {
        get { return GetSetttingData("GetAllAnswer", "False") == "True" ? true : false; }
        set { SaveSetting("GetAllAnswer", value.ToString()); }
    }
    public static void Init()
    {
        InitSettingData();
        InitBagItemDic();
    }

    public static void InitBagItemDic()
    {
        var Text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");
        GameDatas Datas = JsonUtility.FromJson<GameDatas>(Text.text);
        m_BagItemDic = new Dictionary<string, string[]>();

        for (int i = 0; i < Datas.Datas.Length; i++)
        {
            // Column 0 is both the item name and the key, so a repeated name makes Add throw.
            m_BagItemDic.Add(Datas.Datas[i].Data[0], Datas.Datas[i].Data);
        }

    }

    /// <summary>
    /// 背包道具标明
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public static ItemInfo GetBagInfo(string ItemName)
    {
        string[] Data;
        if (m_BagItemDic.TryGetValue(ItemName, out Data))
        {
            // In each row, column 1 is the sprite name, column 2 the ItemType number, and column 3
            // an optional big sprite that is skipped when empty.
            var Info = new ItemInfo(ItemName, ((ItemType)int.Parse(Data[2])));
            Info.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Data[1]);
            if (!string.IsNullOrEmpty(Data[3]))
            {
                Info.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Data[3]);
            }
            return Info;
        }

        Debug.LogError("没有道具:" + ItemName + "的信息");
        return null;
    }

    public static void InitSettingData()
    {
        SerializationDictionary<string, string> m_OptionSetting = null;

        try
        {
            // A missing or unreadable file gives an empty string here. Whether FromJson then
            // yields null or throws, the code below falls back to an empty dictionary.
            m_OptionSetting = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (System.Exception e)
        {
            Debug.LogError("设置存档损坏！" + e.ToString());
        }

        if (m_OptionSetting == null)
        {
            m_SettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_SettingDic = m_OptionSetting.ToDictionary();
        }
    }

    public static string GetSetttingData(string Key, string DefaultValue = "")
    {
        string Value;
        if (m_SettingDic.TryGetValue(Key, out Value))
        {
            return Value;
        }
        return DefaultValue;
    }

    public static void SaveSetting(string Key, string Value)
    {
        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = Value;
        }
        else
        {
            m_SettingDic.Add(Key, Value);
        }

        // Every change rewrites the full dictionary, so each save costs one full serialization and
        // one file write.
        string FileText = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
        FileManager.WriteFile("Setting", FileText);
    }
}

///<summary>
/// 序列化List
///</summary>
[System.Serializable]
public class SerializationList<T>
{
    [SerializeField]
    private List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    {
        return this.target;
    }
}

[System.Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys;

    [SerializeField]
    public List<TValue> values;

    private Dictionary<TKey, TValue> target;

    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        return this.target;
    }

    public void OnBeforeSerialize()
    {
        // Both lists are copied in the dictionary's enumeration order, which pairs keys and values
        // by index.
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Taking the shorter count drops unpaired entries. For example, 3 keys with 2 values give
        // 2 entries.
        var count = System.Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}

[System.Serializable]
public class GameDatas
{
    public GameData[] Datas;
}

[System.Serializable]
public class GameData
{
    public string[] Data;
}
