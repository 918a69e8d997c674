/*
 * Click operation that runs the base item, sound and level message handling, then instantly hides
 * one set of images and shows another. It also turns raycasting on or off for two more sets, so
 * clicks move to the newly revealed objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class OperationGetSet : OperationClick
{
    public Image[] m_InVisiable; 
    public Image[] m_Visiable; 
    public Image[] m_Raycast; 
    public Image[] m_InRaycast;
    protected override void Execute()
    {
        base.Execute();

        for (int i = 0; i < m_InVisiable.Length; i++)
        {
            m_InVisiable[i].Invisible();
        }

        for (int i = 0; i < m_Visiable.Length; i++)
        {
            m_Visiable[i].Visible();
        }

        for (int i = 0; i < m_Raycast.Length; i++)
        {
            m_Raycast[i].raycastTarget = true;
        }

        for (int i = 0; i < m_InRaycast.Length; i++)
        {
            m_InRaycast[i].raycastTarget = false;
        }
    }
}
