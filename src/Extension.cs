/*
 * Extension methods for UI Text and Image. SetText fills a label from the language manager by ID.
 * Show and Hide fade alpha to 1 or 0 over one second with DOTween and return the tween. Visible
 * and Invisible set alpha at once, and PasswordRight types a check mark. Every method first
 * completes running tweens on its target, so an older fade cannot later overwrite the new value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class Extension
{
    public static void SetText(this Text Text,LanguageID LanguageID)
    {
        Text.text = LanguageManager.Instance.GetString(LanguageID);
    }

    public static void SetText(this Text Text, string ID)
    {
        Text.text = LanguageManager.Instance.GetString(ID);
    }

    public static Tweener Show(this Image Image)
    {
        // DOComplete jumps running tweens to their end values, so a new fade starts from the old
        // tween's final alpha, not from a half-way one.
        Image.DOComplete();
        return Image.DOFade(1, 1);
    }

    public static Tweener Hide(this Image Image)
    {
        Image.DOComplete();
        return Image.DOFade(0, 1);
    }

    public static Tweener Show(this Image Image,bool RaycastTarget)
    {
        Image.DOComplete();
        // The raycast flag changes at once, when the fade starts, not when it ends.
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(1, 1);
    }

    public static Tweener Hide(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(0, 1);
    }

    public static void Invisible(this Image Image)
    {
        Image.DOComplete();
        // Color is a struct, so it is copied, changed and assigned back. Only alpha changes; the
        // RGB values stay as they were.
        Color color = Image.color;
        color.a = 0;
        Image.color = color;
    }

    public static void Invisible(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 0;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }

    public static void Visible(this Image Image)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1;
        Image.color = color;
    }

    public static void Visible(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }

    public static Tweener Show(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(1, 1);
    }

    public static Tweener Hide(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(0, 1);
    }

    public static Tweener Show(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(1, 1);
    }

    public static Tweener Hide(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(0, 1);
    }

    public static void Invisible(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 0;
        Text.color = color;
    }

    public static void Visible(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 1;
        Text.color = color;
    }

    public static Tweener PasswordRight(this Text Text)
    {
        Text.DOComplete();
        // Replaces the text within half a second. With rich text on and ScrambleMode.All, random
        // characters show before the final mark.
        return Text.DOText("✓",0.5f,true,ScrambleMode.All);
    }
}
