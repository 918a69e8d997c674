/*
 * Base for popups opened for a bag item: the first Init parameter is taken as the item's name. On
 * Close it tells the bag window about that item. When m_IsDelete is set, the item is deleted from
 * the bag and LevelManager destroys the popup. Otherwise only the bag's popup for that item is
 * closed.
 */
using System;
using UnityEngine;

/// <summary>
/// 背包弹窗基类
/// </summary>
public class BagPopBase : PopBase
{
    /// <summary>
    /// 所选物品的名字
    /// </summary>
    public string m_BagItemName { get; protected set; }

    /// <summary>
    /// 关闭之后销毁物体
    /// </summary>
    protected bool m_IsDelete;

    public override void Init(params object[] parameters)
    {
        base.Init(parameters);
        // Without parameters the name stays unset, and Close then skips the bag update entirely.
        if (parameters.Length > 0)
            m_BagItemName = (string)parameters[0];
    }

    public override void Close()
    {
        base.Close();
        // The base Close has already hidden the object, so the bag and LevelManager calls act on a
        // popup that is no longer shown.
        if (!String.IsNullOrEmpty(m_BagItemName))
        {
            if (m_IsDelete)
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                LevelManager.Instance.DestroyBagPop(m_BagItemName);
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
            }
        }
    }
}
