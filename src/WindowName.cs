/*
 * Game window ids, numbered 0 to 7 without gaps.
 */
using UnityEngine;

public enum WindowName
{
    Window_Start = 0,
    Window_Setting = 1,
    Window_Common = 2,
    Window_CW = 3,
    Window_Result = 4,
    Window_Pause = 5,
    Window_Bag = 6,

    Window_Tip = 7,
}
