// Issue 7: the settings window, getting a tip, buying all answers, the pause window and the ads.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Drives the settings, tip, purchase, pause and ad windows and reads them back through printed
/// lines: audio lines carry their volume, and ad lines name the banner unit or video. Banner looks
/// for a current banner line with the given unit suffix. The nested Store implements the purchasing
/// interfaces with one product; once handed to IAPManager.OnInitialized, its price is the one shown
/// and its Buy action decides whether a purchase ever completes. Volume reads both audio sources,
/// and Switches checks the two buttons' sprites at their fixed positions.
/// </summary>
public class SettingsStoreAdsTests : GameTest
{
    // A store of the test's own: the price it names, and what a purchase does (nothing: it never answers).
    class Store : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// Buy is left null for a store that never answers; the paid test sets it to pass the
        /// product to ProcessPurchase.
        /// </summary>
        public Action Buy;
        /// <summary>
        /// One consumable product with the price string ¥6, which the purchase dialog then shows.
        /// </summary>
        public ProductCollection products { get; } = new ProductCollection(new[] { new Product(new ProductDefinition("get_all_answer", ProductType.Consumable), new ProductMetadata("¥6")) });
        public void InitiatePurchase(string Id) { if (Buy != null) Buy(); }
        public T GetExtension<T>() where T : IStoreExtension { return default; }
    }

    bool Shows(string Part) { return Show().Any(Line => Line.Contains(Part)); }

    bool Banner(string Which) { return Shows("ad banner YOUR_ADMOB_BANNER_" + Which); }

    void Volume(float Value)
    {
        Assert.Equal(Value, SoundManager.Instance.m_ASBGM.volume);
        Assert.Equal(Value, SoundManager.Instance.m_ASEffect.volume);
    }

    void Switches(string Sound, string Shake)
    {
        Assert.True(Shows("/BtnSound [195,835 130x130] sprite " + Sound) && Shows("/BtnShake [395,835 130x130] sprite " + Shake));
    }

    [Fact]
    public void SettingsSwitchSoundAndShakeWhileTimeStopsAndKeepThemAfterARestart()
    {
        Boot();
        Run("click BtnStart", "wait 1", "click BtnSetting", "wait 0.2");
        // Opening settings stops time. Closing them sets it back to 1, and the close notice plays
        // at volume 0 because sound was switched off.
        Assert.Equal(0, Time.timeScale);
        Switches("soundOn", "shakeOn");
        Run("click BtnSound", "click BtnShake");
        Switches("soundOff", "shakeOff");
        Volume(0);
        Assert.Contains("audio: ui_notice volume 0", Printed("click BtnClose"));
        Assert.Equal(1, Time.timeScale);

        // The second Boot starts at volume 0, so the switches were saved; turning them on again
        // restores volume 1 and both flags.
        Boot();
        Volume(0);
        Run("click BtnStart", "wait 1", "click BtnSetting", "wait 0.2");
        Switches("soundOff", "shakeOff");
        Run("click BtnSound", "click BtnShake");
        Switches("soundOn", "shakeOn");
        Volume(1);
        Assert.True(GameDataManager.IsSoundOn && GameDataManager.IsShakeOn);
        NoErrors();
    }

    [Fact]
    public void SettingsRestartAndBackCloseTheWindowAndLetTimeRun()
    {
        Boot();
        Run("click BtnStart", "wait 1", "click BtnSetting");
        var Level = LevelManager.Instance.m_LevelNow;
        // Restart from settings builds a new Level1 object and closes the window with time
        // running. Back returns to the start window.
        Run("click BtnRestart", "wait 0.1");
        Assert.NotEqual(Level, LevelManager.Instance.m_LevelNow);
        Assert.Equal(LevelName.Level1, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.False(IsOpen(WindowName.Window_Setting));
        Assert.Equal(1, Time.timeScale);
        Run("click BtnSetting", "click BtnBack", "wait 0.1");
        Assert.True(IsOpen(WindowName.Window_Start));
        Assert.False(IsOpen(WindowName.Window_Common) || IsOpen(WindowName.Window_Setting));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheResultsTipAsksForARatingPastTheThirdLevelThenForAnAd()
    {
        File.WriteAllText(Path.Combine(DataDir, "Setting"), "{\"keys\":[\"LevelNow\"],\"values\":[\"3\"]}");
        Boot();
        // With LevelNow 3, the first BtnTip on the timed-out result asks for a rating. Yes opens
        // the rating URL, sets IsAppraise and shows Tip3; the next tip asks for a video instead.
        Run("click BtnStart", "wait 32", "click BtnTip", "wait 0.2");
        Assert.True(Shows("text \"Enjoying the game?\""));
        Assert.Contains("open URL: " + AppConst.LikeUrl, Printed("click BtnYes", "wait 0.1"));
        Assert.True(GameDataManager.IsAppraise);
        Assert.True(Shows("/TipPic [60,120 600x1000] sprite Tip3"));
        Run("click BtnClose");
        // Closing the tip brings back the result's centre banner.
        Assert.True(Banner("MED"));
        Run("click BtnTip", "wait 0.2");
        Assert.True(Shows("text \"Need a hint?\""));
        // The reward video plays to its end, and both the tip and the result stay open.
        Assert.Contains("ad video YOUR_ADMOB_REWARD_UNIT_ID played to the end", Printed("click BtnYes", "wait 0.1"));
        Assert.True(IsOpen(WindowName.Window_Tip) && IsOpen(WindowName.Window_Result));
        NoErrors();
    }

    [Fact]
    public void UnityAdsGivesTheTipWhenTheAdMobVideoIsNotLoaded()
    {
        Boot();
        // After one AdMob video has played, the next tip request plays the Unity Ads video and
        // prints no AdMob line. The tip opens with time still stopped and volume 1.
        Run("click BtnStart", "wait 3", "click BtnSetting", "click BtnTip", "click BtnYes", "wait 0.1", "click BtnClose");
        Assert.Contains("ad video YOUR_ADMOB_REWARD_UNIT_ID played to the end", Output);
        var Lines = Printed("click BtnSetting", "click BtnTip", "click BtnYes", "wait 0.1");
        Assert.Contains("Unity Ads video rewardedVideo played to the end", Lines);
        Assert.DoesNotContain(Lines, Line => Line.StartsWith("ad video"));
        Assert.True(IsOpen(WindowName.Window_Tip));
        Assert.Equal(0, Time.timeScale);
        Volume(1);
    }

    [Fact]
    public void AVideoWatchedToTheEndLeavesTheSoundSwitchedOff()
    {
        Boot();
        // Sound is switched off before the video, and after the video the close notice still plays
        // at volume 0.
        Run("click BtnStart", "wait 2", "click BtnSetting", "click BtnSound", "click BtnTip", "click BtnYes", "wait 0.1");
        Assert.Contains("ad video YOUR_ADMOB_REWARD_UNIT_ID played to the end", Output);
        Assert.Contains("audio: ui_notice volume 0", Printed("click BtnClose"));
    }

    [Fact]
    public void NoOnTheTipDialogPutsBackTheCentreBanner()
    {
        Boot();
        // The tip dialog hides the centre banner, and No brings it back.
        Run("click BtnStart", "wait 32", "click BtnTip", "wait 0.2");
        Assert.False(Banner("MED"));
        Run("click BtnNo");
        Assert.True(Banner("MED"));
    }

    [Fact]
    public void BuyingAllAnswersShowsTheStorePriceAndTheStoreAnswersUnpaid()
    {
        Boot();
        // No store is handed to IAPManager here: the dialog shows $0.99, and Yes shows the dark
        // background with a loading sign. About a second later the purchase fails and nothing is
        // unlocked.
        Run("click BtnPurchase", "wait 0.2");
        Assert.True(Shows("/Content [110,590 500x180] text \"Unlock the answers to every exam for $0.99"));
        Run("click BtnYes");
        Assert.True(Shows("/LoadingBg [0,0 720x1280] sprite bgWhite RGBA(0, 0, 0, 0.4)") && Shows("/LoadingSign "));
        Run("wait 1.1");
        Assert.True(Shows("/FloatingText ") && Shows("text \"Purchase failed. Please try again later.\""));
        Assert.False(Shows("/LoadingSign "));
        Assert.False(GameDataManager.GetAllAnswer);
        // Three seconds after the failure, pause opens its window again.
        Run("wait 3", "pause");
        Assert.True(IsOpen(WindowName.Window_Pause));
    }

    [Fact]
    public void APaidPurchaseOwnsAllAnswersAndTheTipThenOpensAtOnce()
    {
        Boot();
        var Paid = new Store();
        // InitiatePurchase runs Buy at once, so ProcessPurchase completes the purchase within the
        // Yes click.
        Paid.Buy = () => IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(Paid.products.all[0]));
        IAPManager.Instance.OnInitialized(Paid, Paid);
        Run("click BtnPurchase", "click BtnYes", "wait 0.1");
        Assert.True(GameDataManager.GetAllAnswer);
        Assert.True(Shows("text \"Purchase complete! All answers unlocked.\""));
        // With all answers owned, BtnTip in settings opens Tip0 for the first level at once,
        // skipping the CW dialog and closing settings. Time stays stopped until the tip closes.
        Run("wait 3", "click BtnStart", "wait 1", "click BtnSetting", "click BtnTip", "wait 0.1");
        Assert.True(IsOpen(WindowName.Window_Tip));
        Assert.False(IsOpen(WindowName.Window_CW) || IsOpen(WindowName.Window_Setting));
        Assert.True(Shows("/TipPic [60,120 600x1000] sprite Tip0"));
        Assert.Equal(0, Time.timeScale);
        Run("click BtnClose");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AStoreThatNeverAnswersOpensTheConnectionFailedDialogAfterTenSeconds()
    {
        Boot();
        var Silent = new Store();
        IAPManager.Instance.OnInitialized(Silent, Silent);
        Run("click BtnPurchase", "wait 0.2");
        Assert.True(Shows("for ¥6"));
        // Pause is ignored while the purchase waits, and no dialog shows yet at 9.8 seconds. After
        // resume and 0.3 seconds more, past 10, the network error shows with only an OK button and
        // no loading background.
        Run("click BtnYes", "pause", "wait 9.8");
        Assert.False(IsOpen(WindowName.Window_Pause));
        Assert.False(IsOpen(WindowName.Window_CW));
        Run("resume", "wait 0.3");
        Assert.True(Shows("text \"Network error\"") && Shows("/OkGo/BtnOk "));
        Assert.False(Shows("/YNGo/BtnYes ") || Shows("/LoadingBg "));
        // Three seconds after the dialog, pause opens its window again.
        Run("wait 3", "pause");
        Assert.True(IsOpen(WindowName.Window_Pause));
    }

    [Fact]
    public void RestoringFindsNothingOwned()
    {
        Boot();
        // Restore shows the dark background and fails after about a second. Nothing is owned, and
        // no connection dialog follows even at 10.6 seconds.
        IAPManager.Instance.RestoreTransaction();
        Assert.True(Shows("/LoadingBg [0,0 720x1280] sprite bgWhite RGBA(0, 0, 0, 0.4)"));
        Run("wait 1.1");
        Assert.True(Shows("text \"Restore failed. Please try again later.\""));
        Assert.False(GameDataManager.GetAllAnswer);
        Run("wait 9.5");
        Assert.False(IsOpen(WindowName.Window_CW));
    }

    [Fact]
    public void PauseStopsTimeAndSwapsTheBannersUntilContinue()
    {
        Boot();
        Run("click BtnStart", "wait 1");
        Assert.True(Banner("DOWN"));
        Run("pause", "resume");
        Assert.True(IsOpen(WindowName.Window_Pause));
        // The pause window is the last child of the third window panel, so it draws over the
        // others.
        Assert.Equal("Window_Pause(Clone)", UIRoot.Instance.m_WindowPanels[2].GetChild(UIRoot.Instance.m_WindowPanels[2].childCount - 1).name);
        Assert.Equal(0, Time.timeScale);
        // Pause swaps the bottom banner for the centre one, and Continue swaps them back.
        Assert.True(Banner("MED"));
        Assert.False(Banner("DOWN"));
        Run("click BtnContinue");
        Assert.False(IsOpen(WindowName.Window_Pause));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Banner("MED"));
        Assert.True(Banner("DOWN"));
        NoErrors();
    }

    [Fact]
    public void ContinueLeavesTimeStoppedUnderSettingsAndPauseStaysOffTheResult()
    {
        Boot();
        // Continue under open settings leaves time stopped. After closing them and 31 seconds the
        // result is open, and pause does not open over it.
        Run("click BtnStart", "wait 1", "click BtnSetting", "pause", "resume", "click BtnContinue");
        Assert.True(IsOpen(WindowName.Window_Setting));
        Assert.Equal(0, Time.timeScale);
        Run("click BtnClose", "wait 31", "pause");
        Assert.True(IsOpen(WindowName.Window_Result));
        Assert.False(IsOpen(WindowName.Window_Pause));
    }

    [Fact]
    public void TheBottomBannerShowsInPlayAndTheCentreOneOnTheResult()
    {
        Boot();
        // The match includes position and size: bottom 320x50 in play, centre 300x250 on the
        // result. Restart returns to the bottom banner.
        Assert.True(Banner("DOWN_UNIT_ID at Bottom, 320x50 dp"));
        Assert.False(Banner("MED"));
        Run("click BtnStart", "wait 32");
        Assert.True(Banner("MED_UNIT_ID at Center, 300x250 dp"));
        Assert.False(Banner("DOWN"));
        Run("click BtnRestart");
        Assert.False(Banner("MED"));
        Assert.True(Banner("DOWN"));
    }

    [Fact]
    public void AFailedCentreBannerTriesAgainThreeSecondsLaterAndPauseWaitsForIt()
    {
        Boot();
        Run("click BtnStart", "wait 1");
        // A failed centre banner retries after 3 seconds: at 2.9 seconds pause does not open, at
        // 3.1 it does, and the centre banner shows.
        AdManager.Instance.OnMobBannerMedLoadFailed(null, null);
        Run("wait 2.9", "pause", "resume");
        Assert.False(IsOpen(WindowName.Window_Pause));
        Run("wait 0.2", "pause");
        Assert.True(IsOpen(WindowName.Window_Pause));
        Assert.True(Banner("MED"));
    }
}
