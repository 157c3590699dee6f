/*
 * Exercises settings and saved state through the same command-driven harness. Tests first write
 * values into Preferences.Instance, PlayerPrefs or SaveGame, then start a scene and compare the
 * resulting objects or printed text. One test runs the game as a separate dotnet Host.dll process
 * pointed at the saves folder, so stored values must be read back after a fresh start instead of
 * held in memory. Multi-line output is compared with carriage returns stripped, so line checks
 * hold for either line ending.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// Reads activeSelf, the object's own flag, and ignores whether its parents are active.
    /// </summary>
    static bool Shown(string name) { return Obj(name).activeSelf; }

    [Fact]
    public void SoundAndMusicButtonsSwitchAndAreRemembered()
    {
        Start();
        var sounds = Obj("audiosSourcSounds").GetComponent<AudioSource>();
        var music = Obj("audioSourceMusic").GetComponent<AudioSource>();
        // Starting the scene plays sound6, and both sources start enabled with their on buttons
        // shown.
        Assert.Equal("sound6", sounds.lastPlayed.name);
        Assert.True(sounds.enabled && music.enabled && Shown("btnSoundon") && !Shown("btnSoundoff") && Shown("btnMusicOn") && !Shown("btnMusicOf"));
        Run("click SoundManagement OnOfSound", "click SoundManagement OnOfMusic");
        Assert.False(sounds.enabled || music.enabled || Shown("btnSoundon") || Shown("btnMusicOn"));
        Assert.True(Shown("btnSoundoff") && Shown("btnMusicOf"));
        // Turning a switch off stores 1 in its preference.
        Assert.Equal((1, 1), (Preferences.Instance.Sound, Preferences.Instance.Music));
        // btn_Exit_No reloads the scene, so the source is fetched again and must come back
        // disabled from the stored preferences.
        Run("click MainMenuUI btn_Exit_No", "wait 0.1");
        sounds = Obj("audiosSourcSounds").GetComponent<AudioSource>();
        Assert.False(sounds.enabled || Obj("audioSourceMusic").GetComponent<AudioSource>().enabled || Shown("btnSoundon"));
        // Turning sound back on stores 0 while Music stays 1, and PlaySound 3 then plays sound3.
        Run("click SoundManagement OnOfSound", "click SoundManagement PlaySound 3");
        Assert.True(sounds.enabled && Shown("btnSoundon") && !Shown("btnSoundoff"));
        Assert.Equal((0, 1), (Preferences.Instance.Sound, Preferences.Instance.Music));
        Assert.Equal("sound3", sounds.lastPlayed.name);
    }

    [Fact]
    public void SavedProgressSurvivesARestart()
    {
        Preferences.Instance.GameLevel = 1;
        Preferences.Instance.Gem = 222;
        Preferences.Instance.UserName = "Ann";
        Preferences.Instance.UnlockPlayer = 1;
        Preferences.Instance.FreshStart = 7;
        // DRAKE 3 and DRAKEp 0.25 show up below as the card text Level3 and a fill of 0.25.
        SaveGame.Save("CastleValue", 2);
        SaveGame.Save("DRAKE", 3);
        SaveGame.Save("DRAKEp", 0.25f);
        SaveGame.Save("eggPack0", 2);
        // The game runs as its own process on GamePlay. It reads commands from standard input, and
        // PERSISTENT_DATA_PATH points at this test's saves folder.
        var host = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Host.dll") + " GamePlay")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
        };
        host.Environment["PERSISTENT_DATA_PATH"] = saves;
        using var run = Process.Start(host);
        // Commands are newline-separated and end with quit, so the process exits and ReadToEnd can
        // return.
        run.StandardInput.Write("prefs\nshow castle\nwait 4\ntap Egg\nwait 0.1\nshow eggPack0\nclick StartScreens Attack\nwait 1.5\nshow DRAKE\nquit\n");
        var output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        Assert.Contains("GameLevel=1 Gem=222 Player=0 UnlockPlayer=1 TutorialCount=0 UserName=Ann", output);
        // OwnedPlayer=1 and EggTokens=50 are not set here, so they print the defaults alongside
        // the values written above.
        Assert.Contains("FreshStart=7 OwnedPlayer=1 EggTokens=50", output);
        Assert.Matches("\ncastle, at [^\n]*\n", output);
        // eggPack0 saved as 2 prints with its button off, its open child inactive, and a used
        // child listed.
        Assert.Matches("eggPack0, button off, at [^\n]*\n  open \\(inactive\\), at [^\n]*\n  used, at ", output);
        Assert.Matches("cardProgress, image fill 0.25 alpha 1, at [^\n]*\n  cardLevel, text \"Level3\"", output);
    }

    [Fact]
    public void ResetBringsTheDefaultsBack()
    {
        Assert.Equal((111, 33, 70, 50, 0, 1), (Preferences.Instance.Gem, Preferences.Instance.Food, Preferences.Instance.Wood, Preferences.Instance.EggTokens, Preferences.Instance.GameLevel, Preferences.Instance.OwnedPlayer));
        Preferences.Instance.Gem = 5;
        Preferences.Instance.Gender = "Female";
        // Other is a key outside Preferences; after Reset it reads back as the fallback 0, so
        // Reset clears it too.
        PlayerPrefs.SetInt("Other", 3);
        Preferences.Instance.Reset();
        Assert.Equal((111, "Male", 0), (Preferences.Instance.Gem, Preferences.Instance.Gender, PlayerPrefs.GetInt("Other", 0)));
    }

    [Fact]
    public void AnalyticsLogLevelsAndMissions()
    {
        // Start's own output is kept because the first Answers line appears at launch. The 5.1 s
        // wait lets Demo load before GoToMainMenu.
        var output = Start() + Run("wait 5.1", "click Demo GoToMainMenu", "wait 0.1",
            "click FabricAnalyticsCaller StartMission Castle", "click FabricAnalyticsCaller EndMission Castle");
        // The expected order is menu start, menu end on leaving for Demo, demo start and finish,
        // menu start again on return, then the Castle pair. Each line ends with a trailing space.
        Assert.Equal(new[] { "Answers LevelStart: Start Menu ", "Answers LevelEnd: End Main Menu ", "Answers LevelStart: Demo Training started ",
            "Answers LevelEnd: Demo Training finished ", "Answers LevelStart: Start Menu ", "Answers LevelStart: Castle ", "Answers LevelEnd: Castle " },
            output.Replace("\r", "").Split('\n').Where(l => l.StartsWith("Answers")));
    }

    [Fact]
    public void DragonCardsShowTheirSavedLevelAndProgress()
    {
        SaveGame.Save("DRAKE", 4);
        SaveGame.Save("DRAKEp", 0.5f);
        Start("GamePlay");
        Run("wait 4", "click StartScreens Attack", "wait 1.5");
        // By child index, 4 is the level text, 3 the progress fill image, and 2 an object that is
        // active on card 0 and inactive on card 1.
        var cards = Script<StartScreens>().playersButton.Select(b => b.transform).ToArray();
        // Card 1 takes DRAKE 4 and DRAKEp 0.5. Card 0 has nothing saved and falls back to Level1
        // and 0.
        Assert.Equal(("Level4", 0.5f, false), (cards[1].GetChild(4).GetComponent<Text>().text, cards[1].GetChild(3).GetComponent<Image>().fillAmount, cards[1].GetChild(2).gameObject.activeSelf));
        Assert.Equal(("Level1", 0f, true), (cards[0].GetChild(4).GetComponent<Text>().text, cards[0].GetChild(3).GetComponent<Image>().fillAmount, cards[0].GetChild(2).gameObject.activeSelf));
    }

    [Fact]
    public void FoodLabelsShowTheFoodWhenShown()
    {
        Start("GamePlay");
        Run("wait 4", "click StartScreens ShowBuyMeatWindow", "wait 0.1");
        // 33 is the default Food, as in the reset test.
        Assert.Equal("33", Obj("foodLabel").GetComponent<Text>().text);
        Run("click StartScreens CloseMeatWindToStartScreen");
        // Food changes while the window is closed, so the label must be refreshed when the window
        // is shown again.
        Preferences.Instance.Food = 12;
        Run("click StartScreens ShowBuyMeatWindow");
        Assert.Equal("12", Obj("foodLabel").GetComponent<Text>().text);
    }

    [Fact]
    public void ObjectsKeepFacingTheirTargets()
    {
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.Canon = 1;
        Start("GamePlay");
        Run("wait 4");
        Assert.True(Faces(Obj("LookAtScript").transform, Obj("dragCamera").transform.position));
        Run("click StartScreens StartDirect", "wait 9");
        var target = Obj("CanonTarget").transform;
        var canon = Obj("canon0").transform;
        // Children 3 and 4 of the cannon must both face CanonTarget, and must still do so a second
        // later, so they keep tracking it.
        Assert.True(Faces(canon.GetChild(3), target.position));
        Assert.True(Faces(canon.GetChild(4), target.position));
        Run("wait 1");
        Assert.True(Faces(canon.GetChild(3), target.position) && Faces(canon.GetChild(4), target.position));
    }

    [Fact]
    public void GizmosDrawTheWayPointPath()
    {
        Start("GamePlay");
        // Each waypoint gets a red line from the previous point and a sphere of radius 0.3; the
        // path starts at (0, 20, 0).
        Assert.Equal(new[] { "line (0, 20, 0) -> (10, 20, 5) RGBA(1, 0, 0, 1)", "sphere (10, 20, 5) r 0.3 RGBA(1, 0, 0, 1)",
            "line (10, 20, 5) -> (20, 20, 10) RGBA(1, 0, 0, 1)", "sphere (20, 20, 10) r 0.3 RGBA(1, 0, 0, 1)" },
            Run("gizmos").Replace("\r", "").TrimEnd().Split('\n'));
    }
}
