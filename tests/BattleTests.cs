using System.Linq;
using BayatGames.SaveGameFree;
using BayatGames.SaveGameFree.Examples;
using com.ootii.Cameras;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>From the start screen through the unit window to a fight with the chosen dragon.</summary>
    string ToFight(int dragon = 0, int food = 10)
    {
        return Start("GamePlay") + Run("wait 4", "click StartScreens Attack", "wait 1.5", "click StartScreens ShowPlayerSpecWindow " + dragon,
            "wait 1.2", "click StartScreens AttackBattle " + food, "wait 8");
    }

    static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

    [Fact]
    public void StartScreenShowsTheTutorialAndTheUnitWindow()
    {
        Preferences.Instance.UnlockPlayer = 1;
        var output = Start("GamePlay");
        var background = Obj("background").GetComponent<Image>();
        Assert.Contains(background.sprite.name, new[] { "background0", "background1" });
        output += Run("wait 1.5");
        Assert.InRange(background.color.a, 0.5f, 0.99f);
        Assert.InRange(Obj("logo").GetComponent<Image>().color.a, 0.5f, 0.99f);
        output += Run("wait 2.2");
        Assert.False(Obj("background").activeSelf);
        Assert.True(Obj("startScreen").activeSelf);
        Assert.True(Obj("dialogue0").activeSelf);

        output += Run("click StartScreens Attack", "wait 1.5");
        Assert.True(Obj("playerWindow").activeSelf && !Obj("startScreen").activeSelf && !Obj("dragObejct").activeSelf);
        Assert.Equal(436, Obj("startScreenRight").transform.localPosition.x, 0);
        var buttons = Script<StartScreens>().playersButton;
        Assert.Equal(new[] { true, true, false, false, false }, buttons.Select(b => b.enabled && b.transform.GetChild(1).gameObject.activeSelf));
        Assert.True(Obj("tutorialStep1").activeSelf);

        output += Run("click StartScreens ShowPlayerSpecWindow 1", "wait 1.2");
        Assert.Equal(1, Preferences.Instance.Player);
        Assert.Equal(new[] { false, true, false, false, false }, Script<StartScreens>().playerSpecWindows.Select(w => w.activeSelf));
        Assert.True(Obj("tutorialStep2").activeSelf);
        Assert.False(Obj("btnBack").activeSelf);
        output += Run("click StartScreens ClosePlayerSpecWndow", "wait 0.8");
        Assert.True(Obj("btnBack").activeSelf && Obj("playerWindow").activeSelf);
        Assert.False(Obj("playerSpec1").activeSelf);
        output += Run("click StartScreens BackToDrag", "wait 1.5");
        Assert.True(Obj("startScreen").activeSelf && Obj("dragObejct").activeSelf && Obj("dragCamera").activeSelf);
        Assert.False(Obj("playerWindow").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void AtLevelOneDialogueSevenOpensAtThreeSeconds()
    {
        Preferences.Instance.GameLevel = 1;
        Preferences.Instance.FreshStart = 2;
        Start("GamePlay");
        Run("wait 2.9");
        Assert.False(Obj("dialogue7").activeSelf);
        Run("wait 0.2");
        Assert.True(Obj("dialogue7").activeSelf);
        Assert.False(Obj("dialogue0").activeSelf);
    }

    [Fact]
    public void GoingToBattleStartsTheFightAtARandomKingdom()
    {
        Preferences.Instance.UserName = "Bo";
        Preferences.Instance.Gender = "Female";
        var output = Start("GamePlay") + Run("wait 4", "click StartScreens Attack", "wait 1.5", "click StartScreens ShowPlayerSpecWindow 0", "wait 1.2", "click StartScreens AttackBattle 30");
        Assert.Equal(30, Script<GameManager>().foodReduceAmount);
        Assert.Equal("FadInFadOut", Obj("fadAnimation").GetComponent<Animation>().lastPlayed);
        Assert.True(Obj("fadScreen").activeSelf);
        output += Run("wait 2.6");
        Assert.True(Obj("waitingWindow").activeSelf);
        Assert.True(Obj("attackerPicture1").activeSelf && !Obj("attackerPicture0").activeSelf);
        Assert.Equal("Bo", Text("attackerName"));
        Assert.Contains(Text("defenderName"), new[] { "Saqib", "Dany", "Smith", "Mark" });
        output += Run("wait 3");
        Assert.Equal("2", Text("vsTimer"));
        output += Run("wait 2.5");
        Assert.False(Obj("waitingWindow").activeSelf);

        var kingdoms = Script<PlayersManagment>().kingdoms;
        var k = System.Array.FindIndex(kingdoms, g => g.activeSelf);
        Assert.Equal(1, kingdoms.Count(g => g.activeSelf));
        Assert.Equal(k, System.Array.FindIndex(Script<PlayersManagment>().clouds, g => !g.activeSelf));
        var dragon = Obj("Anthro");
        Assert.True(dragon.activeSelf && Obj("playerControls0").activeSelf);
        Assert.Equal(400 * k, dragon.transform.position.x, 0);
        Assert.Same(dragon.transform, Script<CameraController>().Anchor);
        Assert.True(dragon.GetComponent<MalbersInput>().alwaysForward);
        Assert.DoesNotContain(Children(kingdoms[k].transform), t => t.CompareTag("Canon") && t.gameObject.activeSelf);
        Assert.Equal("0", Text("percentText"));
        Assert.True(Obj("tutorialStep3").activeSelf);
        Assert.True(Obj("btnLeft").GetComponent<Image>().raycastTarget && Obj("btnRigh").GetComponent<Image>().raycastTarget);
        Assert.False(Obj("breedIcon").activeSelf || Obj("buildComponents").activeSelf);
        Assert.True(Obj("pnGamePlay").activeSelf);
        Assert.Contains("Answers LevelStart: Start Fight now", output);
        NoErrors(output);
    }

    [Fact]
    public void CannonsShowPerTheSavedCountFromLevelTwo()
    {
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.Canon = 2;
        ToFight();
        var kingdom = Script<PlayersManagment>().kingdoms.First(g => g.activeSelf).transform;
        Assert.Equal(new[] { true, true, false }, new[] { "canon0", "canon1", "canon2" }.Select(n => Children(kingdom).First(t => t.name == n).gameObject.activeSelf));
        Assert.Equal("0", Text("percentText"));
    }

    [Fact]
    public void TooLittleFoodOpensTheMeatStore()
    {
        var output = Start("GamePlay") + Run("wait 4", "click StartScreens Attack", "wait 1.5", "click StartScreens ShowPlayerSpecWindow 0", "wait 1.2", "click StartScreens AttackBattle 34", "wait 0.5");
        Assert.True(Obj("buyMeatPiecesWindow").activeSelf);
        Assert.False(Obj("playerSpec0").activeSelf);
        Assert.False(Obj("fadScreen").activeSelf);
        Assert.Equal("33", Text("foodLabel"));
        output += Run("wait 3");
        Assert.False(Obj("waitingWindow").activeSelf);
        output += Run("click StartScreens CloseMeatWindToStartScreen", "wait 1.5");
        Assert.True(Obj("startScreen").activeSelf && !Obj("buyMeatPiecesWindow").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void StartDirectGoesToTheVersusWindow()
    {
        Start("GamePlay");
        Run("wait 4", "click StartScreens StartDirect", "wait 2.3");
        Assert.True(Obj("waitingWindow").activeSelf);
        Assert.False(Obj("playerWindow").activeSelf || Obj("startScreen").activeSelf);
        Run("wait 6");
        Assert.True(Obj("Anthro").activeSelf && Obj("pnGamePlay").activeSelf);
    }

    [Fact]
    public void FireballsBringBuildingsDownAndCountTheirGoods()
    {
        var output = ToFight();
        var stamina = Obj("staminaImage").GetComponent<Image>();
        var cam = Obj("fightCamera").transform;
        output += Run("tap buildingA");
        Assert.InRange(stamina.fillAmount, 0.69f, 0.72f);
        Assert.True(Obj("Anthro").GetComponent<Animator>().bools["Attack2"]);
        Assert.Equal("sound11", Obj("audiosSourcSounds").GetComponent<AudioSource>().lastPlayed.name);
        var building = Obj("buildingA");
        output += Run("wait 2.6");
        Assert.False(building);
        Assert.Equal("50%", Text("percentText"));
        Assert.NotEqual(Vector3.zero, cam.localPosition);
        output += Run("wait 1");
        Assert.Equal(new[] { "116", "74", "36" }, new[] { "gemText", "woodText", "foodText" }.Select(Text));
        Assert.Equal(116, Obj("gemSlider").GetComponent<Slider>().value);
        Assert.Equal(116, Preferences.Instance.Gem);
        output += Run("tap common", "wait 3");
        Assert.False(Obj("common").activeInHierarchy);
        Assert.Equal("50%", Text("percentText"));
        NoErrors(output);
    }

    [Fact]
    public void BreathWearsCannonsDownWhileStaminaLasts()
    {
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.Canon = 1;
        var output = ToFight(1);
        var breath = Script<BayatGames.SaveGameFree.Examples.Player>().fireBreath.GetComponent<ParticleSystem>();
        var canon = Obj("canon0");
        var health = canon.transform.GetChild(2).GetChild(0).GetComponent<Image>();
        output += Run("hold canon0 0.05");
        Assert.True(breath.isPlaying);
        Assert.InRange(health.fillAmount, 0.2f, 0.8f);
        output += Run("hold canon0 0.5");
        Assert.False(breath.isPlaying);
        Assert.InRange(Obj("staminaImage").GetComponent<Image>().fillAmount, 0f, 0.1f);
        Assert.False(canon);
        Assert.Equal("33%", Text("percentText"));
        Assert.False(Obj("btnShield").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void CannonsTurnToTheDragonAndWearItsHealthDown()
    {
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.Canon = 2;
        var output = ToFight();
        var dragon = Obj("Anthro").transform;
        var canon = Obj("canon1").transform;
        output += Run("wait 1");
        var toDragon = (dragon.position - canon.position).normalized;
        Assert.True(Vector3.Dot(canon.forward, toDragon) > 0.99f);
        Assert.Equal(1, Obj("healthImage").GetComponent<Image>().fillAmount);
        output += Run("wait 4");
        Assert.InRange(Obj("healthImage").GetComponent<Image>().fillAmount, 0.1f, 0.95f);
        Assert.Equal(Obj("healthImage").GetComponent<Image>().fillAmount, dragon.GetComponent<Animal>().life / 100, 2);
        NoErrors(output);
    }

    [Fact]
    public void ShieldChargesProtectsForTenSecondsAndChargesAgain()
    {
        Preferences.Instance.GameLevel = 3;
        Preferences.Instance.Canon = 2;
        SaveGame.Save("Anthro", 3);
        var output = ToFight();
        var fill = Obj("shieldFill").GetComponent<Image>();
        Assert.True(Obj("btnShield").activeSelf);
        Assert.InRange(fill.fillAmount, 0.01f, 0.99f);
        output += Run("wait 4");
        Assert.True(Obj("shieldReady").activeSelf && Script<TaskManagement>().btnShield.enabled);
        output += Run("click TaskManagement ActivateShield");
        Assert.True(Obj("Anthro").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Obj("btnShield").activeSelf);
        output += Run("wait 9.9");
        Assert.True(Obj("Anthro").transform.GetChild(0).gameObject.activeSelf);
        output += Run("wait 0.2");
        Assert.False(Obj("Anthro").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Obj("btnShield").activeSelf);
        Assert.InRange(fill.fillAmount, 0.001f, 0.1f);
        NoErrors(output);
    }

    [Fact]
    public void ShieldNeedsLevelThreeAndTwoCannons()
    {
        Preferences.Instance.GameLevel = 3;
        Preferences.Instance.Canon = 2;
        ToFight();
        Assert.False(Obj("btnShield").activeSelf);
    }

    [Fact]
    public void StaminaRecoversFasterAtHigherLevels()
    {
        SaveGame.Save("Anthro", 3);
        ToFight();
        var stamina = Obj("staminaImage").GetComponent<Image>();
        Run("tap buildingA", "wait 0.5");
        Assert.InRange(stamina.fillAmount, 0.7f + 30 * 0.006f, 0.7f + 32 * 0.006f);
    }

    [Fact]
    public void ChangePlayerPauseAndResume()
    {
        var output = ToFight();
        var dragons = Script<PlayersManagment>().players;
        output += Run("click PlayersManagment ChangePlayer 3");
        Assert.True(dragons[3].activeSelf && Obj("playerControls3").activeSelf);
        Assert.False(dragons[0].activeSelf || Obj("playerControls0").activeSelf);
        Assert.Same(dragons[3].transform, Script<CameraController>().Anchor);
        Assert.Equal(3, Preferences.Instance.Player);
        output += Run("click GameManager btn_pause");
        Assert.False(Obj("pnGamePlay").activeSelf);
        output += Run("click GameManager btn_resume");
        Assert.True(Obj("pnGamePlay").activeSelf);
        NoErrors(output);
    }
}
