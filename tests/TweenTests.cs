// Issue 3: the screen effects, fades and frame animation, through the game's own code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Boots the game and checks timed effects by reading component state after Run waits. It covers
/// the black loading cover, floating text while Time.timeScale is 0, the fade extension methods on
/// Image, the password check mark, and the PlayFrameBySprites frame animator. The frame tests build
/// a fresh GameObject, set the animator's fields, and sample the shown sprite every 0.1 s, so the
/// expected frame orders can be compared as plain name strings.
/// </summary>
public class TweenTests : GameTest
{
    [Fact]
    public void BlackFadeCallsBackAfterShowingAndClearsAgain()
    {
        Boot();
        var Cover = UIRoot.Instance.m_LoadingBg;
        Assert.Equal(0, Cover.color.a);
        Assert.False(Cover.raycastTarget);
        bool Shown = false;
        // The cover blocks raycasts at once, but the callback has still not run at 0.5 s; it runs
        // by 1.1 s, when alpha is 1. HideBlack brings the cover back to transparent and
        // non-blocking within 1.1 s.
        UIRoot.Instance.ShowBlack(false, () => Shown = true);
        Run("wait 0.5");
        Assert.False(Shown);
        Assert.True(Cover.raycastTarget);
        Run("wait 0.6");
        Assert.True(Shown);
        Assert.Equal(1, Cover.color.a);
        UIRoot.Instance.HideBlack();
        Run("wait 1.1");
        Assert.Equal(0, Cover.color.a);
        Assert.False(Cover.raycastTarget);
    }

    [Fact]
    public void FloatingTextRisesAndFadesWhileTimeIsStopped()
    {
        Boot();
        // With scaled time stopped, the text still fades and moves. At 1 s its alpha lies strictly
        // between 0.1 and 0.9; by 3.1 s it is 0 and the background sits 200 units higher, compared
        // to one decimal place.
        Time.timeScale = 0;
        var Start = UIRoot.Instance.m_FloatingBg.rectTransform.localPosition.y;
        UIRoot.Instance.ShowFloatingText(LanguageID.PurchaseFailed);
        Run("wait 1");
        Assert.InRange(UIRoot.Instance.m_FloatingText.color.a, 0.1f, 0.9f);
        Run("wait 2.1");
        Assert.Equal(0, UIRoot.Instance.m_FloatingText.color.a);
        Assert.Equal(Start + 200, UIRoot.Instance.m_FloatingBg.rectTransform.localPosition.y, 1);
    }

    [Fact]
    public void AnOlderFadeIsCompletedBeforeANewValue()
    {
        Boot();
        var Image = new GameObject("Fading", typeof(Image)).GetComponent<Image>();
        Image.Hide();
        Run("wait 0.5");
        Image.Visible();
        Run("wait 1");
        Assert.Equal(1, Image.color.a);
        // Show followed at once by Invisible(false) still ends at alpha 0 with raycasts off.
        Image.Show();
        Image.Invisible(false);
        Run("wait 1");
        Assert.Equal(0, Image.color.a);
        Assert.False(Image.raycastTarget);
    }

    [Fact]
    public void PasswordRightTypesACheckMark()
    {
        Boot();
        var Text = new GameObject("Password", typeof(Text)).GetComponent<Text>();
        Text.text = "1234";
        Text.PasswordRight();
        Run("wait 0.6");
        // Within 0.6 s the four typed characters are replaced by a single check mark.
        Assert.Equal("✓", Text.text);
    }

    /// <summary>
    /// Shared by every test in the class. The null check on the first element uses Unity's
    /// overloaded ==, which also treats a destroyed or unloaded sprite as null, so the sprites are
    /// loaded again in that case.
    /// </summary>
    static Sprite[] Frames = null;

    /// <summary>
    /// Runs the animator at 0.1 s per frame and records eight sprite names. The first sample is
    /// taken before any wait, so it is always the first frame. The animator it returns may already
    /// be destroyed.
    /// </summary>
    PlayFrameBySprites Animation(PlayFrameType Type, PlayFrameEndType End, bool Loop, List<string> Seen)
    {
        if (Frames == null || Frames[0] == null)
        {
            Frames = new[] { "title1", "title2", "title3" }.Select(Name => AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name)).ToArray();
        }
        var Go = new GameObject("Frames", typeof(Image));
        var Anim = Go.AddComponent<PlayFrameBySprites>();
        Anim.m_SpriteList = Frames;
        Anim.m_FrameTime = 0.1f;
        Anim.m_PlayType = Type;
        Anim.m_EndType = End;
        Anim.m_Loop = Loop;
        Anim.Play();
        var Image = Go.GetComponent<Image>();
        for (int i = 0; i < 8; i++)
        {
            Seen.Add(Image.sprite.name);
            Run("wait 0.1");
        }
        return Anim;
    }

    [Fact]
    public void FrameAnimationPlaysForwardPingPongAndEndsAsTold()
    {
        Boot();
        var Seen = new List<string>();
        var Kept = Animation(PlayFrameType.Forward, PlayFrameEndType.None, false, Seen);
        // Forward without a loop holds title3 after the last frame, and the object stays active.
        Assert.Equal("title1 title2 title3 title3 title3", string.Join(" ", Seen.Take(5)));
        Assert.True(Kept.gameObject.activeSelf);

        Seen.Clear();
        Animation(PlayFrameType.PingPong, PlayFrameEndType.None, true, Seen);
        // Ping-pong does not repeat the end frames: 1 2 3 2 1 and then on.
        Assert.Equal("title1 title2 title3 title2 title1 title2 title3 title2", string.Join(" ", Seen));

        Seen.Clear();
        var Disabled = Animation(PlayFrameType.PingPong, PlayFrameEndType.Disable, false, Seen);
        Assert.Equal("title1 title2 title3 title2 title1", string.Join(" ", Seen.Take(5)));
        Assert.False(Disabled.gameObject.activeSelf);

        // Seen is not cleared here because this case asserts only on the animator. Destroy is
        // checked with ==, so Unity's destroyed-object comparison applies.
        var Destroyed = Animation(PlayFrameType.Forward, PlayFrameEndType.Destroy, false, Seen);
        Assert.True(Destroyed == null);

        Seen.Clear();
        var Stopped = Animation(PlayFrameType.Forward, PlayFrameEndType.None, true, Seen);
        // After Stop, the sprite stays unchanged for the next 0.5 s.
        Stopped.Stop();
        string Frame = Stopped.GetComponent<Image>().sprite.name;
        Run("wait 0.5");
        Assert.Equal(Frame, Stopped.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void FrameAnimationStartsByItselfWhenEnabledIfTold()
    {
        Boot();
        var Go = new GameObject("Hand", typeof(Image));
        // The object starts inactive so that m_PlayOnEnable is set before it is enabled.
        // Activating it starts playback, and with the default frame time the second sprite shows
        // by 0.15 s.
        Go.SetActive(false);
        var Anim = Go.AddComponent<PlayFrameBySprites>();
        Anim.m_SpriteList = new[] { "title1", "title2" }.Select(Name => AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name)).ToArray();
        Anim.m_PlayOnEnable = true;
        Go.SetActive(true);
        Run("wait 0.15");
        Assert.Equal("title2", Go.GetComponent<Image>().sprite.name);
    }
}
