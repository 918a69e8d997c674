// Issue 4: the start screen's buttons, input delivery and the on-screen console.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the start screen with text commands passed to Run and checks the result in two ways: by
/// searching the lines that Show returns for object paths such as /BtnNext, and by reading
/// GameDataManager.LevelNow. Every test calls Boot first. The tests cover the exam arrows and the
/// pass stamp against progress, unlock-all, the like and clear buttons, where a click lands under a
/// covering window, and the console's close, clear and collapse commands.
/// </summary>
public class StartScreenTests : GameTest
{
    bool Shows(string Part) { return Show().Any(Line => Line.Contains(Part)); }

    /// <summary>
    /// Takes the last ExamText line and returns the text between its first pair of double quotes.
    /// LINQ's Last throws if no such line exists.
    /// </summary>
    string Paper() { return Show().Last(Line => Line.Contains("/ExamText ")).Split('"')[1]; }

    /// <summary>
    /// Progress 0 shows Exam 1 alone; 5 shows Exam 6 with only a previous arrow; 10 shows Exam 10
    /// with the next arrow, stamp and previous arrow.
    /// </summary>
    [Theory]
    [InlineData(0, "Exam 1", false, false)]
    [InlineData(5, "Exam 6", false, true)]
    [InlineData(10, "Exam 10", true, true)]
    public void ArrowsAndStampFollowTheProgress(int Progress, string First, bool Passed, bool Previous)
    {
        Boot();
        // Progress is set between the two boots, so the second boot builds the screen from it.
        GameDataManager.LevelNow = Progress;
        Boot();
        Assert.StartsWith(First, Paper());
        Assert.Equal(Passed, Shows("/BtnNext "));
        Assert.Equal(Passed, Shows("/Sign "));
        Assert.Equal(Previous, Shows("/BtnPre "));
        if (!Previous) return;
        // The exam one step back is already passed, so it shows both the next arrow and the stamp;
        // one step forward then returns to the starting paper.
        Run("click BtnPre", "wait 0.3");
        Assert.True(Shows("/BtnNext ") && Shows("/Sign "));
        Run("click BtnNext", "wait 0.3");
        Assert.StartsWith(First, Paper());
    }

    [Fact]
    public void UnlockAllShowsTheDevelopmentPaperAndOpensEveryExam()
    {
        Boot();
        Run("click BtnUnlockAll", "wait 0.3");
        Assert.Equal(10, GameDataManager.LevelNow);
        Assert.Contains("in development", Paper());
        Assert.False(Shows("/BtnNext "));
        // From the development paper, nine BtnPre presses reach Exam 2 and a tenth reaches Exam 1,
        // which has no previous arrow.
        for (int i = 0; i < 9; i++) Run("click BtnPre", "wait 0.3");
        Assert.StartsWith("Exam 2", Paper());
        Assert.True(Shows("/Sign ") && Shows("/BtnNext "));
        Run("click BtnPre", "wait 0.3");
        Assert.StartsWith("Exam 1", Paper());
        Assert.False(Shows("/BtnPre "));
        NoErrors();
    }

    [Fact]
    public void LikeOpensTheStorePageAndClearDeletesTheSettings()
    {
        Boot();
        // Printed returns the lines produced by the command, here the request to open the store
        // URL.
        Assert.Contains("open URL: " + AppConst.LikeUrl, Printed("click BtnLike"));
        GameDataManager.LevelNow = 4;
        // Clearing deletes the Setting file, so the progress of 4 set above reads 0 after the next
        // boot.
        Run("click BtnClear");
        Assert.False(File.Exists(Path.Combine(DataDir, "Setting")));
        Boot();
        Assert.Equal(0, GameDataManager.LevelNow);
    }

    [Fact]
    public void AClickReachesTheImageCoveringAButtonNotTheButton()
    {
        Boot();
        // While Window_CW is open, a click at 190,170 opens no URL; after BtnNo closes it, the
        // same point does.
        Run("click BtnPurchase", "wait 0.5");
        Assert.True(IsOpen(WindowName.Window_CW));
        Assert.DoesNotContain(Printed("click 190 170"), Line => Line.StartsWith("open URL"));
        Run("click BtnNo", "wait 0.3");
        Assert.Contains(Printed("click 190 170"), Line => Line.StartsWith("open URL"));
    }

    [Fact]
    public void ConsoleClosesUntilAnErrorAndReopensFromItsButton()
    {
        Boot();
        Debug.Log("booted");
        Run("wait 0.1");
        Assert.Contains(Show(), Line => Line.Contains("white: booted"));
        // After the console is closed, a log and a warning keep it shut, while an error reopens
        // it; the listing then holds the earlier warning as well.
        Run("gui Close");
        Debug.Log("quiet");
        Debug.LogWarning("careful");
        Run("wait 0.1");
        Assert.False(Shows("IMGUI window"));
        Debug.LogError("broken");
        Run("wait 0.1");
        var Screen = Show();
        Assert.Contains(Screen, Line => Line.Contains("yellow: careful"));
        Assert.Contains(Screen, Line => Line.Contains("red: broken"));
        Run("gui Clear");
        Assert.DoesNotContain(Show(), Line => Line.Contains("broken"));
        Run("gui Close", "click BtnConsole", "wait 0.1");
        Assert.True(Shows("IMGUI window \"Console\""));
    }

    [Fact]
    public void CollapseFoldsOnlyAMessageEqualToTheOneBefore()
    {
        Boot();
        Run("gui Clear");
        foreach (var Message in new[] { "A", "A", "B", "A" }) Debug.Log(Message);
        Run("gui Collapse");
        // Substring(9) strips the nine-character prefix "  white: ", which is two spaces plus
        // "white: ".
        var Lines = Show().Where(Line => Line.StartsWith("  white: ")).Select(Line => Line.Substring(9)).ToList();
        // Only neighbouring equal messages fold, so A A B A becomes A B A.
        Assert.Equal(new[] { "A", "B", "A" }, Lines);
    }
}
