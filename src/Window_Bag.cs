/*
 * Inventory window that keeps pooled BagItem slots, reacts to item taps and turns CSInfo recipes
 * into new items. SelectItem is a toggle-style state machine over m_SelectedItem and
 * m_LastItemSelect: Tip, Combi and Split items open an enlarged picture through OpenCS, BagPop
 * items hand off to LevelManager, and tapping the same item again deselects it. When two
 * combinable Combi items are tapped in turn, or a Split item's picture is open, Btn_BigIconClick
 * finds the recipe, adds the result items with a flying icon, deletes the used items and selects
 * the first result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// For a split recipe only m_Part1Name is matched, and an empty m_Part2Name makes Btn_BigIconClick
/// delete just one item; m_CombiName needs at least one entry, since its first becomes the new
/// selection.
/// </summary>
[Serializable]
public class CSInfo // 组合/拆解信息
{
    public string m_Part1Name;
    public string m_Part2Name;
    public string[] m_CombiName; // 组合后生成的物品名字，允许数量不为1
}

public class Window_Bag : WindowBase
{
    public CSInfo[] m_CombiInfos;
    public CSInfo[] m_SplitInfos;

    public Image m_CSBg;
    public Image m_CSIcon;

    public RectTransform m_ContentTrans;
    public RectTransform m_BarTrans;
    public GameObject m_BagItemPrefab;

    public BagItem m_SelectedItem { get; private set; }

    /// <summary>
    /// First half of a pending combination. OpenCS and CloseCS both clear it, so SelectItem assigns
    /// it after OpenCS.
    /// </summary>
    BagItem m_LastItemSelect; // 如果使用的是组合道具，需要记录一下通过哪个物品打开的

    float m_UpPos;

    Stack<Image> m_FloatingImages = new Stack<Image>(); // 漂浮底板池

    internal List<BagItem> m_BusyItems = new List<BagItem>(); // 已生成的道具列表
    internal Stack<BagItem> m_FreeItems = new Stack<BagItem>(); // 空闲的道具列表

    public override void Init(WindowName Name)
    {
        // The bar is then reparented to this window with its world position kept, and moved
        // straight to m_UpPos if it sits below -5 or AdManager reports m_LoadedDown; otherwise it
        // stays until UpBar animates it there.
        base.Init(Name);

        // 将大小窗口独立出来，不作为子对象
        m_BarTrans.SetParent(transform, true);

        // 记录大小窗口的初始高度
        m_UpPos = m_BarTrans.anchoredPosition.y + 100;

        // 大小窗口堆出
        if (m_BarTrans.anchoredPosition.y < -5 || AdManager.Instance.m_LoadedDown)
            m_BarTrans.anchoredPosition = new Vector2(0, m_UpPos);
    }
    
    public void UpBar()
    {
        m_BarTrans.DOAnchorPosY(m_UpPos, 0.5f);
    }

    public void SelectItem(BagItem Item)
    {
        ItemInfo info = Item.m_Info;

        // With nothing selected, a tap only opens the item's view and never starts a combination.
        if (m_SelectedItem == null)
        {
            if (info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split) // 选择的是可组合可拆解的道具
            {
                if (info.m_BigSprite != null) // 如果有大图
                {
                    OpenCS(info); // 打开大图
                    m_LastItemSelect = Item; // 记录上一次使用的道具
                }
            }
            else if (info.m_ItemType == ItemType.Tip)
                OpenCS(info);
            else if (info.m_ItemType == ItemType.BagPop)
                OpenBagPop(Item.m_Info);
        }
        else
        {
            m_SelectedItem.UnSelect();

            // A second tap on the same item deselects it and closes whatever view it opened.
            if (m_SelectedItem == Item) // 选择的是已选中的道具，则取消选择
            {
                if (m_CSIcon.enabled) // 如果当前正展示大图
                    CloseCS(); // 则关闭
                else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                    LevelManager.Instance.ClosePop(); // 否则检查是否展示小游戏，是则关闭小游戏

                m_SelectedItem = null;

                return; // 这里不执行最后的激活选中道具逻辑
            }

            if (info.m_ItemType == ItemType.Tip) // 切换到的道具直接获取大图
                OpenCS(info);
            else if (info.m_ItemType == ItemType.Split && info.m_BigSprite != null) // 切换到的道具存在拆解逻辑且有大图
                OpenCS(info);
            else if (info.m_ItemType == ItemType.Combi) // 道具是存在组合逻辑
            {
                if (info.m_BigSprite != null) // 如果存在大图
                {
                    // 如果首选没有道具或者两次选择的道具无法组合
                    if (m_LastItemSelect == null || !ContainCombiInfo(m_LastItemSelect.m_Info, info))
                    {
                        OpenCS(info); // 则只展示大图
                        m_LastItemSelect = Item; // 记录道具
                    }
                }
            }
            else if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(info);
            }
            else if (m_CSIcon.enabled)
                CloseCS();
        }

        // Every path except the same-item toggle ends here, so the tapped item is selected even
        // when CloseCS has just nulled the field.
        m_SelectedItem = Item;
        m_SelectedItem.Select();
    }

    /// <summary>
    /// Floating defers the flight through CoroutineManager.DelayStart, and the slot's icon appears
    /// only when the flight lands; with Floating false it appears at once.
    /// </summary>
    public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SoundOn = true)
    {
        BagItem bagItem = AddBagItem();
        bagItem.Refresh(Info);

        if (Floating)
        {
            // 开始漂浮动画
            CoroutineManager.Instance.DelayStart(() => FloatingImage(bagItem));
        }
        else
            bagItem.m_Icon.enabled = true;

        if (SoundOn)
            SoundManager.Instance.PlayEffect(SoundName.ui_item);

        return bagItem;
    }

    /// <summary>
    /// Needs a selected item, since m_SelectedItem is used without a null check; Destroy false
    /// keeps the item but still deselects it.
    /// </summary>
    public void UseItem(bool Destroy = true)
    {
        m_SelectedItem.UnSelect();

        // 如果是需要销毁的道具（物体）就需要在使用后将该物品移除
        if(Destroy)
            m_SelectedItem.Clear();

         m_SelectedItem = null;
    }

    public bool IsSelect(string ItemName)
    {
        // 根据道具名，判断当前选中的是否是它
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(ItemName))
            return true;

        return false;
    }
    
    public void DeleteItem(string ItemName)
    {
        // 根据道具名，删除道具

        BagItem bagItem = m_BusyItems.Find(item => item.m_Info.m_ItemName.Equals(ItemName));

        // Find returns only the first busy item with that name, so duplicates lose one copy per
        // call; an unknown name does nothing.
        if (bagItem != null)
        {
            if (m_SelectedItem == bagItem)
            {
                bagItem.UnSelect();
                m_SelectedItem = null;
            }

            bagItem.Clear();
        }
    }

    public void ClearBag()
    {
        // 清除背包

        CloseCS();

        if (m_SelectedItem != null)
            m_SelectedItem.UnSelect();

        // Relies on each Clear taking that item out of m_BusyItems; otherwise this loop never
        // ends.
        while (m_BusyItems.Count > 0)
            m_BusyItems[0].Clear();
    }

    /// <summary>
    /// A reused item is moved to the end of the content so it shows last; a new one is
    /// instantiated, bound to this window by Init and parented with its local layout values kept.
    /// </summary>
    BagItem AddBagItem()
    {
        BagItem bagItem;
        // 生成道具

        if (m_FreeItems.Count > 0) // 如果池中有空闲对象
        {
            bagItem = m_FreeItems.Pop(); // 取出
            bagItem.GetComponent<RectTransform>().SetAsLastSibling(); // 保证最后面排序
        }
        else // 池中没有空闲对象，
        {
            bagItem = Instantiate(m_BagItemPrefab).GetComponent<BagItem>(); // 实例化对象
            bagItem.Init(this); // 初始化
            bagItem.GetComponent<RectTransform>().SetParent(m_ContentTrans, false); // 设置父节点
        }

        return bagItem;
    }

    void FloatingImage(BagItem Item)
    {
        Image image;

        if(m_FloatingImages.Count > 0) // 池中有空闲对象
        {
            image = m_FloatingImages.Pop(); // 取出
        }
        else
        {
            image = new GameObject("Floating", typeof(Image)).GetComponent<Image>(); // 没有则创建
            image.raycastTarget = false; // 不需要接收射线检测
            image.transform.SetParent(transform, false); // 设置父节点
        }

        image.sprite = Item.m_Info.m_Sprite; // 设置图片
        image.SetNativeSize(); // 自适应大小
        image.enabled = true; // 开启（池中的默认都是关闭状态，所以需要额外开启）

        RectTransform floatTrans = image.rectTransform;

        floatTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // 开始漂浮动画
        floatTrans.DOMove(Item.transform.position, 0.5f)
            .OnComplete(delegate () // 完成飘动后调用
            {
                // The target is the slot's position when the tween was created; only on arrival
                // does the real icon show and the image go back to the pool, disabled.
                Item.m_Icon.enabled = true; // 显示图标
                image.enabled = false; // 设置底板为不可用状态

                m_FloatingImages.Push(image); // 将底板放入池
            });
    }

    void OpenBagPop(ItemInfo info)
    {
        // m_CSBg and m_CSIcon are always switched together, so either one tells whether a picture
        // is open.
        if (m_CSBg.enabled) // 如果当前展示大图
            CloseCS(); // 则关闭大图

        LevelManager.Instance.OpenBagPop(info.m_ItemName); // 开启小游戏
    }

    public void CloseBagPop(string ItemName)
    {
        // Clears the selection only when the closing pop belongs to the selected item, so any
        // other selection survives.
        if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName)) // 如果是当前道具导致的关闭
        {
            m_SelectedItem.UnSelect(); // 则取消选择
            m_SelectedItem = null;
        }
    }

    void OpenCS(ItemInfo Info) // 打开组合大图
    {
        m_LastItemSelect = null; // 清空上一次的道具记忆

        m_CSIcon.sprite = Info.m_BigSprite;
        m_CSIcon.SetNativeSize();

        m_CSIcon.enabled = m_CSBg.enabled = true;
    }

    void CloseCS () // 关闭组合大图
    {
        if (m_SelectedItem != null)
            m_SelectedItem.UnSelect();

        m_SelectedItem = m_LastItemSelect = null;

        m_CSIcon.sprite = null;
        m_CSIcon.enabled = m_CSBg.enabled = false;
    }

    /// <summary>
    /// Order-independent: recipe A+B matches last B and now A through the second test.
    /// </summary>
    bool ContainCombiInfo(ItemInfo last, ItemInfo now)
    {
        // 上次使用的道具和本次使用的道具名字检查
        for (int i = 0; i < m_CombiInfos.Length; i++)
        {
            if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
                return true;
            if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Requires m_SelectedItem, and for Combi also m_LastItemSelect, to be non-null. Split recipes
    /// match on m_Part1Name alone, and the first match wins in both loops.
    /// </summary>
    bool GetCSInfo(out CSInfo CSInfo)
    {
        CSInfo = null;

        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi) // 组合物品
            for (int i = 0; i < m_CombiInfos.Length; i++) // 道具一和道具二不分先后次序
            {
                if (m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName)
                    || m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_CombiInfos[i];
                    break;
                }
            }
        else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split) // 拆解物品
            for (int i = 0; i < m_SplitInfos.Length; i++)
            {
                if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_SplitInfos[i];
                    break;
                }
            }

        if (CSInfo != null)
            return true;
        else
        {
            Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
            return false;
        }
    }

    /// <summary>
    /// If no first part is remembered, the selected item stands in for it, so a lone Combi item
    /// only combines with a recipe naming it as both parts.
    /// </summary>
    public void Btn_BigIconClick()
    {
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip) // 单纯提示信息
            return;

        if (m_LastItemSelect == null)
            m_LastItemSelect = m_SelectedItem;

        CSInfo CSInfo;

        if (!GetCSInfo(out CSInfo))
            return;

        // 存在组合逻辑
        ItemInfo[] infos = new ItemInfo[CSInfo.m_CombiName.Length];

        // 道具信息激活
        for (int i = 0; i < infos.Length; i++)
            infos[i] = GameDataManager.GetBagInfo(CSInfo.m_CombiName[i]);

        // 获取道具（生成道具）
        BagItem bagItem = GetItem(infos[0]);

        // 获取其余道具
        for (int i = 1; i < infos.Length; i++)
            GetItem(infos[i]);

        // 删除选择的道具
        DeleteItem(m_SelectedItem.m_Info.m_ItemName);

        // 如果是两个道具组合的话
        if (!string.IsNullOrEmpty(CSInfo.m_Part2Name))
            DeleteItem(m_LastItemSelect.m_Info.m_ItemName); // 则删除第二个道具

        // Both deletions come before CloseCS, because CloseCS nulls m_LastItemSelect, which the
        // second deletion reads.
        CloseCS();

        m_LastItemSelect = null;
        m_SelectedItem = bagItem;
        bagItem.Select();
    }

    public void Btn_CloseBig()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        CloseCS();
    }
}
