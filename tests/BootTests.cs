// Issue 2: boot to the start window, saved settings, the language column, the asset bundle calls.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Checks start-up through the GameTest helpers: each Boot builds a new Session and runs a second
/// of frames, and the tests then read printed lines and the static GameDataManager values. A second
/// Boot in one test reuses the same data folder, so it reads the Setting file the first one wrote.
/// The language test computes its expected text from the language table loaded through
/// AssetBundleManager.Instance. The asset test uses a separately created manager, whose bundles
/// load only when asked.
/// </summary>
public class BootTests : GameTest
{
    [Fact]
    public void BootOpensTheStartWindowWithTheFirstPaperAndMusic()
    {
        Boot();
        var Screen = Show();
        Assert.Contains(Screen, Line => Line.Contains("/Window_Start(Clone)/") && Line.Contains("text \"Exam 1"));
        Assert.Contains(Screen, Line => Line.Contains("/Title ") && Line.Contains("sprite title2"));
        Assert.Contains("audio: bgm_main volume 1 loop", Output);
        Assert.True(IsOpen(WindowName.Window_Start));
        NoErrors();
    }

    [Fact]
    public void SettingsAreSavedAndReadAtTheNextStart()
    {
        Boot();
        // The file is checked right after the two assignments, so the save has to happen on
        // assignment, not at a later boot.
        GameDataManager.LevelNow = 3;
        GameDataManager.IsSoundOn = false;
        Assert.True(File.Exists(Path.Combine(DataDir, "Setting")));
        Boot();
        Assert.Equal(3, GameDataManager.LevelNow);
        Assert.False(GameDataManager.IsSoundOn);
        // LevelNow 3 counts passed levels, so the start window names the next one, Exam 4.
        Assert.Contains(Show(), Line => Line.Contains("text \"Exam 4"));
    }

    [Fact]
    public void ADamagedSettingsFileIsLoggedAndStartsEmpty()
    {
        // The JSON is cut off after the first key, so reading fails; the game logs an error and
        // keeps LevelNow 0 and sound on.
        File.WriteAllText(Path.Combine(DataDir, "Setting"), "{\"keys\":[\"LevelNow\"");
        Boot();
        Assert.Contains(Output, Line => Line.StartsWith("error: 设置存档损坏"));
        Assert.Equal(0, GameDataManager.LevelNow);
        Assert.True(GameDataManager.IsSoundOn);
    }

    [Theory]
    [InlineData("zh_CN.UTF-8", 1)]
    [InlineData("en_GB.UTF-8", 2)]
    [InlineData("ja_JP.UTF-8", 3)]
    [InlineData("ko_KR.UTF-8", 4)]
    [InlineData("fr_FR.UTF-8", 2)]
    public void TheLanguageColumnFollowsTheSystemLanguage(string Lang, int Column)
    {
        // Unlisted languages such as fr_FR fall back to column 2, the same as English.
        Environment.SetEnvironmentVariable("LANG", Lang);
        Boot();
        Assert.Equal(Column, GameDataManager.Language);
        var Text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_Language").text;
        // The expected text is the cell in this column of the entry whose first cell is "210",
        // with [index] set to exam 1.
        var Row = JsonUtility.FromJson<GameDatas>(Text).Datas.First(Entry => Entry.Data[0] == "210").Data;
        Assert.Contains(Show(), Line => Line.Contains("text \"" + Row[Column].Replace("[index]", "1").Replace("\\n", "\\n")));
    }

    [Fact]
    public void AssetBundleManagerLoadsAssetsBundlesAndScenes()
    {
        Boot();
        var Manager = new GameObject("Loader").AddComponent<AssetBundleManager>();
        Manager.Init();
        // The new manager has no textures bundle loaded yet, so the load returns null and logs an
        // error; after LoadAssetBundle the same name resolves.
        Assert.Null(Manager.LoadAsset<Sprite>(AssetBundleNames.textures, "title1"));
        Assert.Contains(Output, Line => Line.StartsWith("error: There is no asset with name \"title1\""));
        Manager.LoadAssetBundle(AssetBundleNames.textures);
        Assert.Equal("title1", Manager.LoadAsset<Sprite>(AssetBundleNames.textures, "title1").name);
        Assert.Null(Manager.LoadAsset<Sprite>(AssetBundleNames.textures, "noSuchSprite"));

        UnityEngine.Object Loaded = null;
        // This call returns no coroutine at all. The textures call below returns one whose
        // callback fires only once frames run, as the null check before the wait shows.
        Assert.Null(Manager.LoadAssetAsync<Sprite>(AssetBundleNames.prefabs, "UIRoot"));
        var Sprite = Manager.LoadAssetAsync<Sprite>(AssetBundleNames.textures, "title2", Asset => Loaded = Asset);
        Manager.StartCoroutine(Sprite);
        Assert.Null(Loaded);
        Run("wait 0.1");
        Assert.Equal("title2", Loaded.name);

        Manager.LoadLevel(AssetBundleNames.textures, "Exam");
        Assert.Equal("Exam", SceneManager.GetActiveScene().name);
        bool Called = false;
        Manager.StartCoroutine(Manager.LoadLevelAsync(AssetBundleNames.textures, "Room", LoadSceneMode.Single, () => Called = true));
        Run("wait 0.1");
        Assert.True(Called);
        // The missing-bundle error in the output shows this manager has no sounds bundle, so no
        // coroutine comes back.
        Assert.Null(Manager.LoadLevelAsync(AssetBundleNames.sounds, "Room"));
        Assert.Contains(Output, Line => Line.StartsWith("error: There is no AssetBundle with name \"sounds"));
    }

    [Fact]
    public void Md5SumIsTheHexDigest()
    {
        // The digest is written as 32 lowercase hex characters, two per byte of the 16-byte MD5
        // hash.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", AdManager.Md5Sum("abc"));
    }
}
