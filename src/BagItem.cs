/*
 * One inventory slot in the bag window. Refresh fills the slot with an item and adds it to the
 * bag's busy set. Clear empties and hides it, then pushes it onto the bag's free stack for reuse.
 * A click forwards the slot to the bag, which decides the selection. Select and UnSelect only
 * scale the icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagItem : MonoBehaviour
{
    public Image m_Icon;
    private RectTransform m_IconTrans;
    public ItemInfo m_Info { get; private set; }

    public Window_Bag m_WindowBag
    {
        get;
        private set;
    }

    /// <summary>
    /// Must run before Refresh, Clear, Select or UnSelect, since they use the bag reference and the
    /// cached icon transform.
    /// </summary>
    public void Init(Window_Bag bag)
    {
        m_WindowBag = bag;
        m_IconTrans = m_Icon.rectTransform;
    }

    public void Refresh(ItemInfo info)
    {
        m_Info = info;
        m_Icon.sprite = info.m_Sprite;
        gameObject.SetActive(true);
        m_WindowBag.m_BusyItems.Add(this);
    }

    public void Clear()
    {
        m_Info = null;
        m_Icon.sprite = null;
        m_Icon.enabled = false;
        gameObject.SetActive(false);
        m_WindowBag.m_BusyItems.Remove(this);
        m_WindowBag.m_FreeItems.Push(this);
    }

    public void Select()
    {
        // Enlarges the icon to 1.5 times its size to mark the selection; UnSelect restores scale
        // 1.
        m_IconTrans.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    public void UnSelect()
    {
        m_IconTrans.localScale = Vector3.one;
    } 

    public void Btn_ItemClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        m_WindowBag.SelectItem(this);
    }
}
