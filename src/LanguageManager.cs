/*
 * Loads localized strings from the "GameData_Language" table. Column 0 of each row is the string
 * ID and each later column is one language. Init picks the column from the device's system
 * language, stores that choice as the Language setting, and fills the dictionary from that column
 * only.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, string> m_LanguageDic = new Dictionary<string, string>();
    private int m_LanguageNow;
    public void Init()
    {
        // The system language always overrides any stored Language value, so the setting is
        // written here but never read back.
        m_LanguageNow = GameDataManager.Language = GetNowLanguage();
        GetLanguageInfo();
    }

    public void GetLanguageInfo()
    {
        m_LanguageDic.Clear();
        var Text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_Language");
        GameDatas Datas = JsonUtility.FromJson<GameDatas>(Text.text);

        for (int i = 0; i < Datas.Datas.Length; i++)
        {
            m_LanguageDic.Add(Datas.Datas[i].Data[0], Datas.Datas[i].Data[m_LanguageNow]);
        }
    }

    public string GetString(string ID)
    {
        string LanguageStr = string.Empty;
        // On a miss, TryGetValue sets LanguageStr to null, so the caller gets null rather than an
        // empty string.
        if (!m_LanguageDic.TryGetValue(ID, out LanguageStr))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", ID));
        }
        return LanguageStr;
    }

    public string GetString(LanguageID LanguageID)
    {
        string LanguageStr = string.Empty;
        // The enum's numeric value serves as the row ID. For example, a member with value 12 looks
        // up "12".
        if (!m_LanguageDic.TryGetValue(((int)LanguageID).ToString(), out LanguageStr))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", ((int)LanguageID).ToString()));
        }
        return LanguageStr;
    }

    /// <summary>
    /// 返回当前所选的语言在语言表中的位置
    /// </summary>
    public int GetNowLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                // These return values are column indices into each row, and any other language
                // uses column 2, the same as English.
                return 1;
            case SystemLanguage.English:
                return 2;
            case SystemLanguage.Japanese:
                return 3;
            case SystemLanguage.Korean:
                return 4;
            default:
                return 2;
        }
    }
}
