/*
 * Runs Execute on a pointer click. When m_SelectItemName is set, the bag must have that item
 * selected, otherwise the click does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OperationClick : OperationBase, IPointerClickHandler
{
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        //如果指定了使用物品时，判断当前使用的物品是否为指定物品
        if (!string.IsNullOrEmpty(m_SelectItemName))
        {
            if (!WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect(m_SelectItemName))
            {
                //如不是，则无效果
                return;
            }
        }
        Execute();
    }
}
