/*
 * Frame-animation end actions and play modes: forward or ping-pong.
 */
using UnityEngine;
using UnityEngine.UI;

public enum PlayFrameEndType
{
    None = 0,
    Disable = 1,
    Destroy = 2,
}

public enum PlayFrameType
{
    Forward = 0,
    PingPong = 1,
}
