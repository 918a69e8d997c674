/*
 * Serializable record of an item's name, type, bag sprite and large sprite; the short constructor
 * leaves both sprites null.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemInfo
{
    public string m_ItemName;
    public ItemType m_ItemType = ItemType.Normal;
	public Sprite m_Sprite;
	//进入大背包显示的Sprite
	public Sprite m_BigSprite;

	public ItemInfo(string name,ItemType type = ItemType.Normal)
	{
		m_ItemName = name;
		m_ItemType = type;
	}

	public ItemInfo(string name, Sprite sprite, ItemType type = ItemType.Normal, Sprite bigSprite = null)
	{
		m_ItemName = name;
        m_Sprite = sprite;
        m_ItemType = type;
		m_BigSprite = bigSprite;
    }
}
