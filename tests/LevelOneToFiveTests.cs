// Issue 5: starting a level, the clock, the result window, the bag, the click ring, levels 1 to 5.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays levels 1 to 5 through printed commands. Reach saves progress by assigning LevelNow between
/// two boots, then presses BtnStart; each test clicks, waits and reads the screen that show prints.
/// Sees runs a fresh show on every call, while Heard searches all output since the test began, so a
/// sound once played stays heard. Ends checks the result window as a whole: open or not, its
/// success or failure part, its sound and no logged errors. Bag and Slot read the bag window's
/// children directly, with slots counted from 1.
/// </summary>
public class LevelOneToFiveTests : GameTest
{
    // Starts level N from saved progress N - 1.
    void Reach(int N)
    {
        // Assigning LevelNow needs a booted game, and only the second Boot starts with the value
        // read back from the Setting file.
        Boot();
        GameDataManager.LevelNow = N - 1;
        Boot();
        Run("click BtnStart");
    }

    bool Sees(string What) { return Show().Any(Line => Line.Contains(What)); }

    bool Heard(string Clip) { return Output.Any(Line => Line.StartsWith("audio: " + Clip + " ")); }

    Window_Bag Bag { get { return Window<Window_Bag>(WindowName.Window_Bag); } }

    /// <summary>
    /// K - 1 turns the 1-based slot number into a child index of the bag's content.
    /// </summary>
    BagItem Slot(int K) { return Bag.m_ContentTrans.GetChild(K - 1).GetComponent<BagItem>(); }

    // No result (null), or the success (true) or failure (false) window with its sound.
    void Ends(bool? Won)
    {
        // A null Won means the level must still run with no result window; otherwise exactly one
        // of the success and failure parts shows.
        Assert.Equal(Won != null, IsOpen(WindowName.Window_Result));
        if (Won == null) return;
        Assert.Equal(Won.Value, Sees("Result(Clone)/SuccessGo"));
        Assert.NotEqual(Won.Value, Sees("Result(Clone)/FailedGo/Title/"));
        Assert.True(Heard(Won.Value ? "ui_success" : "ui_failed"));
        NoErrors();
    }

    [Fact]
    public void StartOpensTheLevelInItsPanelWithTheBagAndCommonWindows()
    {
        Boot();
        Run("click BtnStart");
        var Level = LevelManager.Instance.m_LevelNow;
        Assert.Equal(LevelName.Level1, Level.m_LevelName);
        Assert.Same(UIRoot.Instance.m_LevelPanel, Level.transform.parent);
        Assert.False(IsOpen(WindowName.Window_Start));
        Assert.True(IsOpen(WindowName.Window_Bag) && IsOpen(WindowName.Window_Common));
        Assert.True(Sees("Level1(Clone)/L1Hand "));
    }

    [Fact]
    public void TheClockRunsOutAfterThirtySecondsStopsTimeAndFails()
    {
        Reach(1);
        Run("wait 15");
        // Halfway through the 30 seconds the pointer stands at 270 degrees, compared to zero
        // decimal places.
        Assert.Equal(270, LevelManager.Instance.m_LevelNow.m_PointerTrans.localEulerAngles.z, 0);
        // 15 + 14.9 seconds is just under 30, so no time-over sound yet; 0.2 seconds more passes
        // 30.
        Run("wait 14.9");
        Assert.False(Heard("effect_timeOver"));
        Run("wait 0.2");
        Assert.True(Heard("effect_timeOver"));
        // When time runs out, time stops and the loading background takes raycasts. The result
        // window opens only after one more second.
        Assert.Equal(0, Time.timeScale);
        Assert.True(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.False(IsOpen(WindowName.Window_Result));
        Run("wait 1");
        Ends(false);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SuccessDropsTheTitleInSavesProgressAndNextOpensTheFollowingLevel()
    {
        Reach(1);
        // L1Hand clicked one second in wins, and 2.1 seconds later the title drop is still under
        // way.
        Run("wait 1", "click L1Hand", "wait 2.1");
        var Title = Window<Window_Result>(WindowName.Window_Result).m_ResultContents[0];
        float Y(int I) { return ((RectTransform)Title.GetChild(I)).anchoredPosition.y; }
        // Mid-drop the title's children are staggered: the first already lower than the last,
        // which still sits at its starting height of 300. Two seconds later all have landed at 0.
        Assert.True(Y(0) < Y(Title.childCount - 1) && Y(Title.childCount - 1) == 300);
        Run("wait 2");
        Assert.All(Enumerable.Range(0, Title.childCount), Index => Assert.Equal(0, Y(Index)));
        Ends(true);
        // Winning level 1 raises LevelNow to 1. Next opens Level2, and the later Boot shows that
        // the 1 was saved.
        Assert.Equal(1, GameDataManager.LevelNow);
        Run("click BtnNext");
        Assert.Equal(LevelName.Level2, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.False(IsOpen(WindowName.Window_Result));
        Boot();
        Assert.Equal(1, GameDataManager.LevelNow);
    }

    [Fact]
    public void FailureIsBlueRestartReusesTheFreedSlotAndBackClearsTheLevel()
    {
        Reach(3);
        Run("click L3FanShelf", "wait 1", "click L3Skirt", "wait 3");
        Ends(false);
        var Result = Window<Window_Result>(WindowName.Window_Result);
        // A failed result takes the second colour of m_BgColors for its background.
        Assert.Equal(Result.m_BgColors[1], Result.m_Bg.color);
        var Level = LevelManager.Instance.m_LevelNow;
        var Fan = Slot(1);
        Run("click BtnRestart");
        // Restart destroys the old level object, so Unity's == null is true for the old reference,
        // and builds a fresh Level3 with an empty bag.
        Assert.True(Level == null && LevelManager.Instance.m_LevelNow.m_LevelName == LevelName.Level3);
        Assert.False(IsOpen(WindowName.Window_Result) || Sees("BagItem(Clone)"));
        Run("click L3FanShelf", "wait 1");
        // The fan picked up again fills the same BagItem object, and the bag still has one child,
        // so the freed slot is reused rather than a new one added.
        Assert.Same(Fan, Slot(1));
        Assert.Equal(1, Bag.m_ContentTrans.childCount);
        Run("click L3Skirt", "wait 3", "click BtnBack");
        Assert.True(IsOpen(WindowName.Window_Start));
        Assert.False(IsOpen(WindowName.Window_Bag) || IsOpen(WindowName.Window_Common) || IsOpen(WindowName.Window_Result));
        // Back leaves no current level, and starting again shows an empty bag.
        Assert.Null(LevelManager.Instance.m_LevelNow);
        Run("click BtnStart");
        Assert.False(Sees("BagItem(Clone)"));
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void NextShowsAfterEveryLevelButTheTenth(int Back, bool Next)
    {
        Boot();
        Run("click BtnUnlockAll");
        // BtnUnlockAll followed by Back presses of BtnPre picks the level. One press gives the
        // LevelName value 9, where no Next shows; two presses give 8, where it does.
        for (int i = 0; i < Back; i++) Run("click BtnPre");
        Run("click BtnStart");
        Assert.Equal(10 - Back, (int)LevelManager.Instance.m_LevelNow.m_LevelName);
        // Success is called directly on the result window, so only the current level decides
        // whether Next appears.
        WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success();
        Run("wait 0.1");
        Assert.Equal(Next, Sees("SuccessGo/NextGo/BtnNext"));
    }

    [Fact]
    public void TheBagGivesSelectsAndSpendsItems()
    {
        Reach(3);
        Run("click L3FanShelf", "wait 0.1");
        // Just after pickup the item floats high in the bag window (y above 300) and is in neither
        // the slot nor the scene. 0.6 seconds later it sits in slot 1 at [30,130 100x100].
        Assert.True(Sees("Window_Bag(Clone)/Floating ") && Bag.transform.Find("Floating").position.y > 300);
        Assert.False(Sees("BagItem(Clone)/Icon ") || Sees("L3FanShelf "));
        Run("wait 0.6");
        Assert.False(Sees("Window_Bag(Clone)/Floating "));
        Assert.True(Sees("BagItem(Clone)/Icon [30,130 100x100] sprite L3Fan"));
        // The fan spot clicked with nothing selected does nothing. The click at 80 180 hits slot 1
        // and selects it, scaling the icon to 1.5.
        Run("click L3FanSpot", "click 80 180");
        Assert.False(Heard("effect_fan"));
        var Icon = Slot(1).m_Icon.transform;
        Assert.Same(Slot(1), Bag.m_SelectedItem);
        Assert.Equal(Vector3.one * 1.5f, Icon.localScale);
        // A second click on the selected slot deselects it and restores the scale of 1.
        Run("click 80 180");
        Assert.Null(Bag.m_SelectedItem);
        Assert.Equal(Vector3.one, Icon.localScale);
        // Once the fan is selected, the spot takes it: the fan sound plays, the bag empties, and
        // the first skirt stops taking raycasts.
        Run("click 80 180", "click L3FanSpot");
        Assert.True(Heard("effect_fan") && Sees("L3FanSpot "));
        Assert.Null(Bag.m_SelectedItem);
        Assert.False(Sees("BagItem(Clone)"));
        Assert.False(((Level3)LevelManager.Instance.m_LevelNow).m_Skirts[0].raycastTarget);
        Run("wait 3.5");
        Ends(true);
        Assert.True(Sees("MonitorWin"));
    }

    [Fact]
    public void TheRingPlaysWhereNoWindowElementIsHitAndSettingsOpens()
    {
        Reach(1);
        var Ring = Window<Window_Common>(WindowName.Window_Common).m_ClickEffect;
        // After the clicks at 100 1000 and 600 180 and a second of waiting, no ring shows. The
        // click at 150 900 shows it, placed at the click point.
        Run("click 100 1000", "wait 1", "click 600 180");
        Assert.False(Sees("/ClickEffect "));
        Run("click 150 900");
        Assert.True(Sees("/ClickEffect "));
        Assert.Equal(new Vector3(150, 900, 0), Ring.transform.position);
        // Pressing BtnSetting does not move the ring to the button.
        Run("click BtnSetting");
        Assert.True(IsOpen(WindowName.Window_Setting));
        Assert.Equal(new Vector3(150, 900, 0), Ring.transform.position);
        // The press is seen while the settings still cover it: closing them plays no ring.
        Run("wait 0.5", "click BtnClose");
        Assert.False(IsOpen(WindowName.Window_Setting));
        Assert.Equal(new Vector3(150, 900, 0), Ring.transform.position);
    }

    // Sign: what shows only once the level is decided (a monitor's side scene).
    [Theory]
    [InlineData(1, "wait 1.4|click L1Hand", null, "effect_hitHand", "Level1(Clone)/Monitor ")]
    [InlineData(1, "wait 1|click L1Hand", true, "effect_hitHand", "Level1(Clone)/Monitor ")]
    [InlineData(2, "wait 2|click L2Ball", null, "effect_spring", "Level2(Clone)/Monitor ")]
    [InlineData(2, "wait 0.5|click L2Ball", true, "effect_spring", "Level2(Clone)/Monitor ")]
    [InlineData(3, "wait 0.5|click L3Skirt", false, "effect_surprise", "MonitorLose")]
    [InlineData(4, "click L4MateHelmet|click L4MagnetSpot|wait 1|click 80 180|click L4MateHelmet", true, "effect_broken", "Mate/Dizzy")]
    [InlineData(5, "click L5Head", null, "effect_stick", "MonitorLose")]
    [InlineData(5, "click L5MopSpot|click L5GlueSpot|wait 1|click 80 180|wait 3.8|click L5Head", false, "effect_stick", "MonitorLose")]
    public void EachLevelIsWonLostOrUntouchedByItsMoves(int N, string Moves, bool? Won, string Clip, string Sign)
    {
        Reach(N);
        Assert.False(Sees(Sign));
        // Each case's moves are split on | into separate commands. Timing decides level 1 and
        // level 2: the hand at 1 second wins but at 1.4 nothing happens, and the ball at 0.5
        // seconds wins but at 2 nothing happens.
        Run(Moves.Split('|'));
        Run("wait 5.5");
        // The clip and the sign both appear whenever the level is decided, won or lost; an
        // untouched level shows neither and stays open.
        Assert.Equal(Won != null, Heard(Clip));
        Assert.Equal(Won != null, Sees(Sign));
        Ends(Won);
    }

    [Theory]
    [InlineData(3.533, false)]
    [InlineData(3.567, true)]
    [InlineData(4.033, true)]
    [InlineData(4.067, false)]
    public void Level5GlueWinsOnlyWhileThePhoneHandIsAtLeast20Across(double Wait, bool Won)
    {
        Reach(5);
        // The click stops the hand where the level judged it.
        Run("click L5GlueSpot", "wait 1", "click 80 180", "wait " + Wait, "click L5Head");
        // The hand's x where it stopped decides the level: 20 or more wins. It crosses 20 between
        // waits of 3.533 and 3.567 and again between 4.033 and 4.067, so wins fall in a window
        // about half a second wide, and every case stops within 17 to 23.
        float X = ((Level5)LevelManager.Instance.m_LevelNow).m_HandPhoneTrans.anchoredPosition.x;
        Assert.Equal(Won, X >= 20);
        Assert.InRange(X, 17, 23);
        Run("wait 3.5");
        Ends(Won);
        Assert.True(Sees(Won ? "MonitorWin" : "MonitorLose"));
        // The glue leaves the bag whether the level is won or lost.
        Assert.False(Sees("BagItem(Clone)"));
    }

    [Fact]
    public void Level4OwnHelmetLosesAndReplaysTheIdleWaveOnceBeforeTheResult()
    {
        Reach(4);
        Run("click L4MagnetSpot", "wait 1", "click 80 180");
        int Waves() { return Output.Count(Line => Line.StartsWith("audio: effect_electricWave")); }
        // Before counts the wave sounds so far, so the checks below count only new ones.
        int Before = Waves();
        Run("click L4MyHelmet", "wait 4.4");
        // Within 4.4 seconds of the own-helmet click, three more waves play and the helmet shows
        // its third sprite with no Shock. 0.2 seconds later a fourth plays, and no more follow
        // after the result, even four seconds on.
        Assert.Equal(Before + 3, Waves());
        Assert.True(Sees("/L4MyHelmet [") && Sees("sprite l4_myHelmet3") && !Sees("/Shock "));
        Run("wait 0.2");
        Assert.Equal(Before + 4, Waves());
        Run("wait 1.5");
        Ends(false);
        Run("wait 4");
        Assert.Equal(Before + 4, Waves());
    }
}
