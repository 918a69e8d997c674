/*
 * Base of all interactive level objects. Execute plays the operation's sound, adds the listed
 * items to the bag window and removes the listed ones. It then sends the operation name as a
 * message to the current level object, so a level reacts through a method of that name. Subclasses
 * decide when Execute runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//操作基类,所有操作必须继承
[RequireComponent(typeof(Image))]
public class OperationBase : MonoBehaviour
{
    //操作名称
    public string m_OperationName;

    //所使用物品名称
    public string m_SelectItemName; 

    //应当获得物品名称
    public string[] m_GetItemNames; 

    //应当删掉物品名称
    public string[] m_DeleteItemNames;

    //操作所播放的声音
    public string m_SoundName;

    //指定操作时执行的逻辑
    protected virtual void Execute()
    {
        if (!string.IsNullOrEmpty(m_SoundName))
        {
            SoundManager.Instance.PlayEffect(m_SoundName);
            // With a custom sound, the item sound is added only when items are gained; without
            // one, the item sound always plays.
            if (m_GetItemNames.Length > 0)
            {
                SoundManager.Instance.PlayEffect(SoundName.ui_item);
            }
        }
        else
        {
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
        }

        // GetWindow returns null for a window that was never opened, so the bag window must exist
        // before any operation executes.
        Window_Bag windowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		for (int i = 0; i < m_GetItemNames.Length; i++) 
		{
			windowBag.GetItem(GameDataManager.GetBagInfo(m_GetItemNames [i]));
		}

        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            windowBag.DeleteItem(m_DeleteItemNames[i]);
        }

        // DontRequireReceiver lets a level that has no method with this name ignore the message.
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName,SendMessageOptions.DontRequireReceiver);
    }
}
