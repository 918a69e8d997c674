/*
 * Lets the player drag a UI image within its parent, clamped to the m_Min/m_Max box, and tests the
 * release point against target rectangles. A drag starts only if the named item, when one is
 * given, is selected in the bag. A drop inside target i sends the operation name followed by i to
 * the level, then runs Execute. After the base item handling, Execute toggles visibility and
 * raycasting of the listed images. A missed drop can snap back and send the Reverse message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OperationDrag : OperationBase, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Image[] m_InVisiable;
    public Image[] m_Visiable;
    public Image[] m_Raycast;
    public Image[] m_InRaycast;
    /// <summary>
    /// These defaults are wide enough that clamping has no effect unless they are changed.
    /// </summary>
    public Vector2 m_Max = new Vector2(9999, 9999);
    public Vector2 m_Min = new Vector2(-9999, -9999);
    public bool m_FailedReverse;
    public RectTransform m_trans { get; protected set; }
	public RectTransform m_parent { get; protected set; }

	/// <summary>
	/// Paired by index with m_TargetPosMin, so each pair is a rectangle in the parent's anchored
	/// space. The loop runs over this array, so m_TargetPosMin needs at least as many entries.
	/// </summary>
	public Vector2[] m_TargetPosMax;
	public Vector2[] m_TargetPosMin;

    protected Vector2 m_OriginPos;
    protected Vector2 m_Offset;
    protected bool m_StartDrag;

    private void Start()
	{
		m_trans = GetComponent<RectTransform> ();
		// The parent must have a RectTransform, because its local space is the one that positions,
		// bounds and targets all use.
		m_parent = m_trans.parent.GetComponent<RectTransform> ();
		// Half the rect's size, used in OnDrag to shift the pointer position.
		m_Offset = m_trans.sizeDelta / 2;
	}

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (!string.IsNullOrEmpty(m_SelectItemName))
        {
            if (!WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect(m_SelectItemName))
            {
                //如不是，则无效果
                return;
            }
        }
        m_StartDrag = true;
        m_OriginPos = m_trans.anchoredPosition;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!m_StartDrag) return;
        Vector2 pos;
        // Converts the screen point into the parent's local space through the main camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, Camera.main, out pos);
        // Shifts half the width to the left and half the height up. For example, a 100x60 rect
        // with the pointer at local (200,100) gets anchored position (150,130) before clamping.
        pos.x -= m_Offset.x;
        pos.y += m_Offset.y;

        pos.x = Mathf.Clamp(pos.x, m_Min.x, m_Max.x);
        pos.y = Mathf.Clamp(pos.y, m_Min.y, m_Max.y);

        m_trans.anchoredPosition = pos;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!m_StartDrag) return;
        m_StartDrag = false;
        if (CheckSuccess())
        {
            Execute();
        }
        else
        {
            if (m_FailedReverse)
            {
                // Restores the position saved when the drag began.
                m_trans.anchoredPosition = m_OriginPos;
                LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Reverse", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

	protected override void Execute ()
	{
		base.Execute ();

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

    bool CheckSuccess()
	{
		// i is declared outside the loop so that after break it holds the first matching target,
		// or equals the count when none matched.
		int i = 0;
		for (; i < m_TargetPosMax.Length; i++) 
		{
			// Bounds are inclusive. With min (0,0) and max (100,50), a position of (100,20) lies
			// on the edge and still matches.
			if (m_trans.anchoredPosition.x < m_TargetPosMin [i].x) continue;
			if (m_trans.anchoredPosition.x > m_TargetPosMax [i].x) continue;
			if (m_trans.anchoredPosition.y < m_TargetPosMin [i].y) continue;
			if (m_trans.anchoredPosition.y > m_TargetPosMax [i].y) continue;
			break;
		}
        if (i >= m_TargetPosMax.Length)
            return false;

        // Sent before Execute, so the level gets the indexed message first. With operation name
        // Door and the second target matched, the message is Door1.
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName+i, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
