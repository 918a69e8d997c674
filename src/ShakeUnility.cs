using UnityEngine;

public class ShakeUnility
{
    public static void Shake(int Type = 0)
    {
        if (GameDataManager.IsShakeOn == false)
        {
            return;
        }
#if UNITY_ANDROID && !UNITY_EDITOR
        //振动
        using (AndroidJavaClass UnityClass = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            UnityClass.CallStatic("Shake");
        }
#endif

    }
}
