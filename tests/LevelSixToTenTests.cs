// Issue 6: levels 6 to 10, the bag's big picture, combining and splitting, bag pops, panels and pops.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays levels 6 to 10. Reach writes the Setting file with progress N - 1 before booting, presses
/// BtnStart and waits a second. Level holds the level being played, so Ends can check that a win
/// raised LevelNow to it and a loss left it at Level - 1. Slot clicks bag slot K at x = K * 130 -
/// 50, y 180 (slot 1 at 80, slot 2 at 210), then runs any further commands. Quiet is true when the
/// commands print no line other than ones beginning with &gt;.
/// </summary>
public class LevelSixToTenTests : GameTest
{
    int Level;

    // Starts level N from saved progress N - 1 (not BtnUnlockAll's 10, under which a win's LevelNow = N could not show).
    void Reach(int N)
    {
        Level = N;
        // The keys and values arrays pair up; for N = 6 LevelNow is stored as the string "5".
        File.WriteAllText(Path.Combine(DataDir, "Setting"), "{\"keys\":[\"LevelNow\"],\"values\":[\"" + (N - 1) + "\"]}");
        Boot();
        Run("click BtnStart", "wait 1");
    }

    void Slot(int K, params string[] Then) { Run("click " + (K * 130 - 50) + " 180"); Run(Then); }

    bool Sees(string What) { return Show().Any(Line => Line.Contains(What)); }

    bool Heard(string Clip) { return Output.Any(Line => Line.StartsWith("audio: " + Clip + " ")); }

    bool Quiet(params string[] Lines) { return Printed(Lines).All(Line => Line.StartsWith(">")); }

    void Ends(bool Won, double Wait)
    {
        // The result has to show after Wait seconds, with LevelNow equal to Level on a win and
        // Level - 1 on a loss.
        Run("wait " + Wait);
        Assert.True(Sees(Won ? "Result(Clone)/SuccessGo" : "Result(Clone)/FailedGo"));
        Assert.Equal(Won ? Level : Level - 1, GameDataManager.LevelNow);
        NoErrors();
    }

    [Fact]
    public void Level6HotTwiceDropsTheJacketsWhoseLighterLightsTheHeaterAndWins()
    {
        Reach(6);
        Run("click L6Remote", "wait 0.6");
        // The remote in slot 1 is used on L6HotBtn twice. The jacket clicked afterwards puts a
        // second item into slot 2, which is then used on the heater.
        Slot(1, "wait 0.5", "click L6HotBtn", "wait 0.3");
        Slot(1, "wait 0.5", "click L6HotBtn", "wait 1.2", "click L6Jacket", "wait 0.6");
        Slot(2, "click L6Heater");
        Assert.True(Heard("effect_burn"));
        Ends(true, 4.5);
        Assert.True(Sees("L6Monitor"));
    }

    [Fact]
    public void Level6ColdFromTheRemoteClosesThePopAndLoses()
    {
        Reach(6);
        Run("click L6Remote", "wait 0.6");
        Slot(1, "wait 0.5", "click L6ColdBtn", "wait 0.2");
        // The cold button closes the remote pop at once, leaving no L6ColdBtn, while the cold air
        // and face 3 show.
        Assert.True(Sees("L6AirCon/Cold") && Sees("L6Man/Face3") && !Sees("L6ColdBtn"));
        Ends(false, 2.5);
    }

    [Fact]
    public void Level6StormCloudRainsFlashesAndLoses()
    {
        Reach(6);
        Run("click L6StormCloud");
        Assert.True(Heard("effect_rain") && Sees("L6Flash"));
        Ends(false, 3.5);
    }

    [Fact]
    public void Level6HeatStepsSetTheFaceAndTheJacketsDropOnceAtStepTwo()
    {
        Reach(6);
        Run("drag L6Cloud L6CloudTarget", "click L6Window", "wait 0.6"); // cloud +1, window open -1: 0
        Assert.True(Sees("L6Man/Face0"));
        Run("click L6Window", "wait 0.6"); // window shut: 1
        Assert.True(Sees("L6Man/Face1") && !Sees("L6Man/Face0"));
        Run("click L6Remote", "wait 0.6");
        Slot(1, "wait 0.5", "click L6HotBtn", "wait 0.1"); // 2
        Assert.True(Sees("L6Man/Face2") && !Sees("L6Jacket "));
        Run("wait 1", "click L6Window", "wait 0.6", "click L6Window", "wait 0.6"); // 1, then 2 again
        Assert.True(Sees("L6Man/Body0") && Sees("L6Jacket ") && Sees("L6Man/Face1"));
        // Single counts pant sounds over the whole output: the heat reached 2 twice, yet the
        // effect ran only once.
        Assert.Single(Output, Line => Line.StartsWith("audio: effect_pant"));
    }

    [Theory]
    [InlineData(0, 0, 0, true)]
    [InlineData(0, -1, 0, false)]
    [InlineData(1, 0, 0, true)]
    [InlineData(1, 0, 1, false)]
    public void ADropCountsOnATargetsEdgeAndSnapsBackJustOutside(int Corner, int Dx, int Dy, bool Lands)
    {
        Reach(6);
        var Drag = Player.Find("L6Cloud").GetComponent<OperationDrag>();
        // Corner 0 takes the first target's minimum corner and 1 its maximum. Dx -1 at the minimum
        // or Dy 1 at the maximum moves the drop one unit outside, so the cloud must snap back to
        // Start.
        var At = (Corner == 0 ? Drag.m_TargetPosMin : Drag.m_TargetPosMax)[0] + new Vector2(Dx, Dy);
        var Start = Drag.m_trans.anchoredPosition;
        // The pointer sits half the size right of and below the anchored position; the level is unscaled.
        Vector2 Point = (Vector2)Drag.m_parent.position + At + new Vector2(Drag.m_trans.sizeDelta.x, -Drag.m_trans.sizeDelta.y) / 2;
        Run("drag L6Cloud " + Point.x + " " + Point.y);
        // Positions are compared exactly, so a landing keeps the drop point itself as the new
        // anchored position.
        Assert.Equal(Lands ? At : Start, Drag.m_trans.anchoredPosition);
    }

    [Fact]
    public void Level7BlinderOnTheEyesWins()
    {
        Reach(7);
        Run("drag L7Blinder L7Eyes", "wait 0.5");
        Assert.True(Sees("L7BlinderBig") && Heard("effect_crow"));
        Ends(true, 3);
        Assert.True(Sees("L7MonWin"));
    }

    [Fact]
    public void Level7MissedBlinderSnapsBackAndTheStrikeLoses()
    {
        Reach(7);
        // Before keeps the blinder's screen line, which must reappear unchanged after the missed
        // drop, proving it snapped back.
        var Before = Show().First(Line => Line.Contains("/L7Blinder "));
        Run("drag L7Blinder 360 700");
        Assert.Contains(Before, Show());
        // The miss plays the hand sound. 0.7 seconds later the strike scene and the table sound
        // follow.
        Assert.True(Heard("effect_hitHand"));
        Run("wait 0.7");
        Assert.True(Sees("L7MonLose/Strike") && Heard("effect_hitTable"));
        Ends(false, 2);
    }

    [Fact]
    public void Level7ScissorsOnTheTieLose()
    {
        Reach(7);
        Run("click L7Scissors", "wait 0.6");
        Slot(1, "click L7Tie", "wait 0.5");
        Assert.True(Sees("L7Fear") && Heard("effect_scissor"));
        Ends(false, 2);
    }

    [Fact]
    public void ASoundSpotPlaysItsClipOnEveryClick()
    {
        Reach(7);
        // Printed collects only these two clicks' output, so two crow sounds means one per click.
        Assert.Equal(2, Printed("click L7Crow", "click L7Crow").Count(Line => Line.StartsWith("audio: effect_crow ")));
    }

    [Fact]
    public void Level8KeyInTheBoxLoses()
    {
        Reach(8);
        Run("drag L8Key L8Box", "wait 1");
        Assert.True(Sees("L8Joker") && Heard("effect_spring"));
        Ends(false, 2.5);
    }

    [Theory]
    [InlineData("click L8Apple|wait 0.6|click 80 180", "L8Man/Dizzy", false)]
    [InlineData("click L8Apple|wait 0.6|click 80 180|click CSIcon|wait 0.6", "L8ManSurprised", false)]
    [InlineData("drag L8Key L8Drawer|wait 0.6|click 80 180", "L8Man/Answers", true)]
    public void Level8TheItemOnTheHeadDecides(string Pick, string Sign, bool Won)
    {
        Reach(8);
        // The apple used as it is gives Dizzy, the bug from splitting it with CSIcon gives
        // surprise, and only the key taken from the drawer wins.
        Run(Pick.Split('|'));
        Run("click L8Head", "wait 1.2");
        Assert.True(Sees(Sign));
        Ends(Won, 2.5);
    }

    [Fact]
    public void Level8AppleSplitsIntoABugThatSendsTheBird()
    {
        Reach(8);
        Run("click L8Apple", "wait 0.6");
        // Clicking slot 1 opens the big picture with CSIcon. CSIcon turns the apple into the bug,
        // and the bug used on the sill moves the bird to 226,725 and leaves the bag.
        Slot(1);
        Assert.True(Sees("CSIcon") && Sees("sprite L8AppleBig"));
        Run("click CSIcon", "wait 0.6");
        Assert.True(Sees("sprite L8Bug") && !Sees("sprite L8Apple") && !Sees("CSIcon"));
        Run("click L8Sill", "wait 1.2");
        Assert.True(Sees("L8Bird [226,725") && !Sees("sprite L8Bug"));
    }

    [Fact]
    public void ClosingTheBigPictureLeavesNothingSelectedAndTheHeadIgnoresIt()
    {
        Reach(8);
        Run("click L8Apple", "wait 0.6");
        // The click at 80 890 closes the big picture with nothing selected, so the head click
        // prints only command lines and no result opens.
        Slot(1, "click 80 890");
        Assert.False(Sees("CSIcon"));
        Assert.True(Heard("ui_notice"));
        Assert.True(Quiet("click L8Head", "wait 3.5"));
        Assert.False(Sees("Result(Clone)"));
    }

    [Theory]
    [InlineData("L9Cola", "L9Man", "effect_drink", "L9DrinkC", false)]
    [InlineData("L9Cola", "L9Black", "effect_sorry", "L9MonLose/Head", false)]
    [InlineData("L9Water", "L9Man", "effect_drink", "L9DrinkW", false)]
    [InlineData("L9Water", "L9Black", "effect_sorry", "L9MonLose/Head", false)]
    [InlineData("L9Water", "L9Pot", "ui_item", "L9ManShocked", true)]
    public void Level9ADrinkOnATarget(string Drink, string Target, string Clip, string Sign, bool Won)
    {
        Reach(9);
        // Only water on the pot wins; every other drink and target pair loses.
        Run("drag " + Drink + " " + Target, "wait 0.7");
        Assert.True(Heard(Clip) && Sees(Sign));
        Ends(Won, 1.5);
    }

    [Fact]
    public void APanelOpensAndClosesThroughTheDarkAndItsTipShowsItsBigPicture()
    {
        Reach(9);
        Run("click L9Bag", "wait 0.5");
        // The panel opens through the dark loading background: at 0.5 seconds the dark shows but
        // no panel, and two seconds later the panel shows and the dark is gone. Closing runs the
        // same way.
        Assert.True(Sees("LoadingBg") && !Sees("L9Panel"));
        Run("wait 2");
        Assert.True(Sees("L9Panel/L9Note") && !Sees("LoadingBg"));
        Run("click L9Note", "wait 0.6", "click L9PanelClose", "wait 0.5");
        Assert.True(Sees("LoadingBg") && Sees("L9Panel"));
        Run("wait 2");
        Assert.False(Sees("L9Panel"));
        // The note taken from the panel sits in slot 1. Its CSIcon opens the big picture, and
        // clicking the slot again closes it.
        Slot(1, "click CSIcon");
        Assert.True(Sees("sprite L9NoteBig"));
        Slot(1);
        Assert.False(Sees("CSIcon"));
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 1)]
    public void Level10HotAndColdCombineEitherWayIntoWaterThatWins(int First, int Second)
    {
        Reach(10);
        Run("click L10HotTap", "click L10Cup", "wait 0.6");
        // First and Second are slot numbers, so both orders combine hot and cold into L10Water
        // with neither source sprite left.
        Slot(First);
        Slot(Second, "click CSIcon", "wait 0.6");
        var Screen = Show();
        Assert.Contains(Screen, Line => Line.EndsWith("sprite L10Water"));
        Assert.DoesNotContain(Screen, Line => Line.Contains("sprite L10HotWater") || Line.Contains("sprite L10ColdWater"));
        Run("click L10Man", "wait 1");
        Assert.True(Heard("effect_glass") && Sees("L10ManSleep"));
        Ends(true, 3);
    }

    [Fact]
    public void Level10HotWaterLoses()
    {
        Reach(10);
        Run("click L10HotTap", "wait 0.6");
        Slot(1, "click L10Man", "wait 1");
        Assert.True(Heard("effect_hot") && Sees("L10ManGo/Steam"));
        Ends(false, 2.5);
    }

    [Fact]
    public void Level10ManDrinksThreeColdWatersAndTheFourthLoses()
    {
        Reach(10);
        // Clicking the man with nothing selected prints only command lines.
        Assert.True(Quiet("click L10Man", "wait 1"));
        for (int Drink = 1; Drink <= 4; Drink++)
        {
            Assert.False(Sees("Result(Clone)"));
            Run("click L10Cup", "wait 0.6");
            Slot(1, "click L10Man", "wait 2");
            // After drink D, D belly lines show. The fourth cold water ends in vomiting and a
            // loss, so the absence of a result is checked only before each drink.
            if (Drink < 4) Assert.Equal(Drink, Show().Count(Line => Line.Contains("L10ManGo/Belly")));
        }
        Assert.True(Heard("effect_vomit") && Sees("L10ManVomit"));
        Ends(false, 2);
    }

    [Fact]
    public void ABagPopOpensWithItsItemAndClosesWithIt()
    {
        Reach(6);
        Run("click L6Remote", "wait 0.6");
        // Clicking the remote's slot opens its pop, and clicking the same slot again closes it.
        Slot(1, "wait 0.5");
        Assert.True(Sees("L6Remote(Clone)/L6HotBtn"));
        Slot(1, "wait 0.5");
        Assert.False(Sees("L6HotBtn"));
        NoErrors();
    }

    [Fact]
    public void APopClosesByItsButtonAndByTheCloseTrigger()
    {
        Reach(10);
        Run("click L10Poster", "wait 0.5");
        Assert.True(Sees("PopPanel/L10PosterPop"));
        Run("click L10PopClose", "wait 0.5");
        Assert.False(Sees("L10PosterPop"));
        // The pop closes both through L10PopClose and through a click on PopCloseTrigger.
        Run("click L10Poster", "wait 0.5", "click PopCloseTrigger", "wait 0.5");
        Assert.False(Sees("L10PosterPop"));
        NoErrors();
    }

    [Fact]
    public void Level10DoorJumpsToLevel9WhichPlays()
    {
        Reach(10);
        // The door replaces level 10 with level 9, which then plays as usual: water on the pot
        // shocks the man.
        Run("click L10Door", "wait 1");
        Assert.True(Sees("Level9(Clone)/Bg") && !Sees("Level10(Clone)"));
        Run("drag L9Water L9Pot", "wait 0.7");
        Assert.True(Sees("L9ManShocked"));
    }
}
