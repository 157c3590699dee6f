/*
 * Drives the GamePlay scene through a host session with text commands (waits, clicks that name a
 * script or object and a method with its argument, and taps and holds on named objects), then
 * checks screen objects, saved preferences and printed output at chosen moments. Each test seeds
 * Preferences or SaveGame values before starting the scene, working from the defaults the base
 * class has just reset. ToFight and ToDeath bundle the common route into a running fight. Most
 * tests end by checking that the collected output holds no error or exception lines.
 */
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
        // The food argument goes to AttackBattle; the default 10 stays within the 33 food a reset
        // save holds, whereas 34 opens the meat store instead of a fight.
        return Start("GamePlay") + Run("wait 4", "click StartScreens Attack", "wait 1.5", "click StartScreens ShowPlayerSpecWindow " + dragon,
            "wait 1.2", "click StartScreens AttackBattle " + food, "wait 8");
    }

    /// <summary>
    /// Reads the string on the named object's Text component; most screen checks compare against
    /// these strings.
    /// </summary>
    static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

    [Fact]
    public void StartScreenShowsTheTutorialAndTheUnitWindow()
    {
        // UnlockPlayer 1 should leave only the first two of the five dragon buttons usable, as the
        // check after Attack expects.
        Preferences.Instance.UnlockPlayer = 1;
        var output = Start("GamePlay");
        var background = Obj("background").GetComponent<Image>();
        // The start background is picked from two sprites, so either name passes.
        Assert.Contains(background.sprite.name, new[] { "background0", "background1" });
        output += Run("wait 1.5");
        // At 1.52 s the background and logo are mid-fade: alpha between 0.5 and 0.99.
        Assert.InRange(background.color.a, 0.5f, 0.99f);
        Assert.InRange(Obj("logo").GetComponent<Image>().color.a, 0.5f, 0.99f);
        output += Run("wait 2.2");
        // By 3.72 s the splash is gone and the start screen shows with the first tutorial
        // dialogue.
        Assert.False(Obj("background").activeSelf);
        Assert.True(Obj("startScreen").activeSelf);
        Assert.True(Obj("dialogue0").activeSelf);

        output += Run("click StartScreens Attack", "wait 1.5");
        Assert.True(Obj("playerWindow").activeSelf && !Obj("startScreen").activeSelf && !Obj("dragObejct").activeSelf);
        Assert.Equal(436, Obj("startScreenRight").transform.localPosition.x, 0);
        var buttons = Script<StartScreens>().playersButton;
        // A button counts as open when it is enabled and its second child is shown; only indices 0
        // and 1 pass.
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
        // Level 1 with FreshStart 2 opens dialogue7 instead of dialogue0, between 2.92 s and 3.12
        // s after the scene starts.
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
        // Name and gender are shown on the versus window; Female selects attackerPicture1.
        Preferences.Instance.UserName = "Bo";
        Preferences.Instance.Gender = "Female";
        var output = Start("GamePlay") + Run("wait 4", "click StartScreens Attack", "wait 1.5", "click StartScreens ShowPlayerSpecWindow 0", "wait 1.2", "click StartScreens AttackBattle 30");
        // The chosen food amount is kept on GameManager as soon as AttackBattle runs, before the
        // fade.
        Assert.Equal(30, Script<GameManager>().foodReduceAmount);
        Assert.Equal("FadInFadOut", Obj("fadAnimation").GetComponent<Animation>().lastPlayed);
        Assert.True(Obj("fadScreen").activeSelf);
        output += Run("wait 2.6");
        Assert.True(Obj("waitingWindow").activeSelf);
        Assert.True(Obj("attackerPicture1").activeSelf && !Obj("attackerPicture0").activeSelf);
        Assert.Equal("Bo", Text("attackerName"));
        Assert.Contains(Text("defenderName"), new[] { "Saqib", "Dany", "Smith", "Mark" });
        output += Run("wait 3");
        // 5.6 s after AttackBattle the versus countdown reads 2, and by 8.1 s the window has
        // closed.
        Assert.Equal("2", Text("vsTimer"));
        output += Run("wait 2.5");
        Assert.False(Obj("waitingWindow").activeSelf);

        var kingdoms = Script<PlayersManagment>().kingdoms;
        // k is the one active kingdom; its cloud is the only hidden one and the dragon starts at x
        // = 400·k, so kingdom 2 puts it at 800.
        var k = System.Array.FindIndex(kingdoms, g => g.activeSelf);
        Assert.Equal(1, kingdoms.Count(g => g.activeSelf));
        Assert.Equal(k, System.Array.FindIndex(Script<PlayersManagment>().clouds, g => !g.activeSelf));
        var dragon = Obj("Anthro");
        Assert.True(dragon.activeSelf && Obj("playerControls0").activeSelf);
        Assert.Equal(400 * k, dragon.transform.position.x, 0);
        Assert.Same(dragon.transform, Script<CameraController>().Anchor);
        Assert.True(dragon.GetComponent<MalbersInput>().alwaysForward);
        // At the reset GameLevel no cannon is active in the chosen kingdom, and progress starts at
        // 0.
        Assert.DoesNotContain(Children(kingdoms[k].transform), t => t.gameObject.CompareTag("Canon") && t.gameObject.activeSelf);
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
        // From level 2 the saved Canon count decides how many of canon0 to canon2 show; 2 shows
        // the first two.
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
        // 34 is one more than the 33 food of a reset save, so the fight is refused: the meat store
        // opens, the label still reads 33, and no fade or versus window follows.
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
        // StartDirect skips the dragon choice; the versus window is up at 2.3 s and the fight by
        // 8.3 s.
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
        // One fireball leaves the stamina bar near 0.7, sets the dragon's Attack2 flag and plays
        // sound11.
        output += Run("tap buildingA");
        Assert.InRange(stamina.fillAmount, 0.69f, 0.72f);
        Assert.True(Obj("Anthro").GetComponent<Animator>().bools["Attack2"]);
        Assert.Equal("sound11", Obj("audiosSourcSounds").GetComponent<AudioSource>().lastPlayed.name);
        var building = Obj("buildingA");
        output += Run("wait 2.6");
        // Unity's overloaded equality makes a destroyed object compare false, so this checks that
        // the building is gone by 2.6 s.
        Assert.False(building);
        Assert.Equal("50%", Text("percentText"));
        Assert.NotEqual(Vector3.zero, cam.localPosition);
        output += Run("wait 1");
        // A second later the building's goods are counted in: from the reset 111 gems, 70 wood and
        // 33 food to 116, 74 and 36. The gem total is saved at once.
        Assert.Equal(new[] { "116", "74", "36" }, new[] { "gemText", "woodText", "foodText" }.Select(Text));
        Assert.Equal(116, Obj("gemSlider").GetComponent<Slider>().value);
        Assert.Equal(116, Preferences.Instance.Gem);
        // The object named common goes inactive when tapped but leaves the percentage at 50%.
        output += Run("tap common", "wait 3");
        Assert.False(Obj("common").activeInHierarchy);
        Assert.Equal("50%", Text("percentText"));
        NoErrors(output);
    }

    [Fact]
    public void BreathWearsCannonsDownWhileStaminaLasts()
    {
        // Dragon 1 at level 2 with one cannon; holding on canon0 breathes fire rather than firing
        // a single ball.
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.Canon = 1;
        var output = ToFight(1);
        var breath = Script<BayatGames.SaveGameFree.Examples.Player>().fireBreath.GetComponent<ParticleSystem>();
        var canon = Obj("canon0");
        var health = canon.transform.GetChild(2).GetChild(0).GetComponent<Image>();
        // After a 0.05 s hold the cannon's health bar (child 2, then its child 0) is partly down.
        output += Run("hold canon0 0.05");
        Assert.True(breath.isPlaying);
        Assert.InRange(health.fillAmount, 0.2f, 0.8f);
        // A further 0.5 s hold drains stamina almost to zero, which stops the breath, and destroys
        // the cannon; here that reads 33%.
        output += Run("hold canon0 0.5");
        Assert.False(breath.isPlaying);
        Assert.InRange(Obj("staminaImage").GetComponent<Image>().fillAmount, 0f, 0.1f);
        Assert.False(canon);
        Assert.Equal("33%", Text("percentText"));
        Assert.False(Obj("btnShield").activeSelf);
        // The fire area pressed with no finger down, as a mouse press on a desktop sets it.
        output += Run("wait 1");
        Script<PreventRayUI>().touch = true;
        output += Run("wait 0.02");
        Assert.True(breath.isPlaying);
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
        // Faces allows about 2.6 degrees, so after 1 s canon1 must point almost straight at the
        // dragon.
        Assert.True(Faces(canon, dragon.position));
        Assert.Equal(1, Obj("healthImage").GetComponent<Image>().fillAmount);
        output += Run("wait 4");
        Assert.InRange(Obj("healthImage").GetComponent<Image>().fillAmount, 0.1f, 0.95f);
        // The health bar mirrors life on a 0 to 100 scale: life 60 shows 0.6, compared to two
        // decimals.
        Assert.Equal(Obj("healthImage").GetComponent<Image>().fillAmount, dragon.GetComponent<Animal>().life / 100, 2);
        NoErrors(output);
    }

    [Fact]
    public void ShieldChargesProtectsForTenSecondsAndChargesAgain()
    {
        Preferences.Instance.GameLevel = 3;
        Preferences.Instance.Canon = 2;
        // Saving dragon level 3 under Anthro, together with game level 3 and two cannons, brings
        // the shield button; ShieldNeedsLevelThreeAndTwoCannons leaves out only this save, and the
        // button stays hidden there.
        SaveGame.Save("Anthro", 3);
        var output = ToFight();
        var fill = Obj("shieldFill").GetComponent<Image>();
        var dragon = Obj("Anthro").GetComponent<Animal>();
        var shield = dragon.transform.GetChild(0).gameObject;
        Assert.True(Obj("btnShield").activeSelf);
        Assert.InRange(fill.fillAmount, 0.01f, 0.99f);
        // The fill is charging at the start and full by 6 s, by which time the cannons have hurt
        // the dragon.
        output += Run("wait 6");
        Assert.True(Obj("shieldReady").activeSelf && Script<TaskManagement>().btnShield.enabled);
        Assert.True(dragon.life < 100);
        // The tap on canon1 fires while the shield is up, so the cannon's lowered health shows the
        // dragon can still attack.
        output += Run("click TaskManagement ActivateShield", "tap canon1");
        var life = dragon.life;
        Assert.True(shield.activeSelf);
        Assert.False(Obj("btnShield").activeSelf);
        // Life holds through 9.8 s of shield. The shield drops between 9.8 s and 10 s; then the
        // fill restarts near empty and the cannons hurt again.
        output += Run("wait 9.8");
        Assert.True(shield.activeSelf);
        Assert.Equal(life, dragon.life);
        Assert.True(Obj("canon1").transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount < 1);
        output += Run("wait 0.2");
        Assert.False(shield.activeSelf);
        Assert.True(Obj("btnShield").activeSelf);
        Assert.InRange(fill.fillAmount, 0.001f, 0.1f);
        output += Run("wait 3");
        Assert.True(dragon.life < life);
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
        // With dragon level 3, the bar 0.5 s after a fireball lies between 0.88 and 0.892: the 0.7
        // left by the shot plus 30 to 32 times 0.006.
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
        // ChangePlayer swaps the active dragon, its controls, the camera anchor and the saved
        // Player index together.
        output += Run("click PlayersManagment ChangePlayer 3");
        Assert.True(dragons[3].activeSelf && Obj("playerControls3").activeSelf);
        Assert.False(dragons[0].activeSelf || Obj("playerControls0").activeSelf);
        Assert.Same(dragons[3].transform, Script<CameraController>().Anchor);
        Assert.Equal(3, Preferences.Instance.Player);
        output += Run("click GameManager btn_pause");
        Assert.False(Obj("pnGamePlay").activeSelf);
        // Pause sets the time scale to 0; resume sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        output += Run("click GameManager btn_resume");
        Assert.True(Obj("pnGamePlay").activeSelf);
        Assert.Equal(1, Time.timeScale);
        output += Run("click GameManager btn_pause", "click GameManager btn_MainMenu", "wait 0.6");
        Assert.Contains("Loaded scene MainMenu", output);
        NoErrors(output);
    }

    [Fact]
    public void WinningCountsTheRewardsUpAndRaisesTheLevels()
    {
        Preferences.Instance.GameLevel = 1;
        // At level 1 the two buildings make 100%. The complete window opens between 2.5 s and 5.5
        // s after the last tap.
        var output = ToFight() + Run("tap buildingA", "wait 0.3", "tap buildingB", "wait 2.5");
        Assert.Equal("100%", Text("percentText"));
        Assert.False(Obj("pnLevelComplete").activeSelf);
        output += Run("wait 3");
        Assert.True(Obj("pnLevelComplete").activeSelf && !Obj("pnGamePlay").activeSelf);
        Assert.True(Obj("completePicture0").activeSelf && !Obj("completePicture1").activeSelf);
        Assert.Equal("Anthro", Text("playerName"));
        // Winning raises GameLevel to 2, and reaching level 2 adds the first cannon.
        Assert.Equal(2, Preferences.Instance.GameLevel);
        Assert.Equal(1, Preferences.Instance.Canon);
        // Food: 33 at reset, minus the 10 taken by ToFight, plus 6 from the two buildings, gives
        // 29; txtFood shows the same 6.
        Assert.Equal(33 - 10 + 6, Preferences.Instance.Food);
        Assert.Contains("Answers LevelEnd: Fight Completed", output);
        output += Run("wait 2.1");
        Assert.False(Obj("Anthro").activeInHierarchy);
        output += Run("wait 3");
        Assert.Equal(new[] { "100%", "10", "6", "8" }, new[] { "attackFillText", "txtGem", "txtFood", "txtWood" }.Select(Text));
        Assert.True(Obj("btnRetunHome").activeSelf);
        Assert.Equal(1, Obj("levelFillImage").GetComponent<Image>().fillAmount);
        // The dragon's level under Anthro goes from the default 1 to 2, and its progress under
        // Anthrop restarts at 0.
        Assert.Equal(2, SaveGame.Load("Anthro", 1));
        Assert.Equal(0f, SaveGame.Load("Anthrop", 1f));
        // Replay reloads GamePlay at once, but MainMenu loads only between 0.4 s and 0.6 s after
        // its click.
        Assert.Contains("Loaded scene GamePlay", Run("click GameManager btn_Replay", "wait 0.1"));
        Assert.DoesNotContain("Loaded scene", Run("click GameManager btn_MainMenu", "wait 0.4"));
        Assert.Contains("Loaded scene MainMenu", Run("wait 0.2"));
        NoErrors(output);
    }

    [Theory]
    [InlineData(2, 2, 1)]
    [InlineData(3, 1, 1)]
    [InlineData(10, 1, 2)]
    public void CannonCountGrowsAtLevelTwoAndEveryTenthLevel(int level, int before, int after)
    {
        // For the level 2 row the expected count is before + 1 (2 to 3), and its after column is
        // not used. Level 3 keeps 1, and level 10 raises 1 to 2.
        Preferences.Instance.GameLevel = level;
        Preferences.Instance.Canon = before;
        Start("GamePlay");
        Run("click GameComplexity IncreaseComplexity");
        Assert.Equal(level == 2 ? before + 1 : after, Preferences.Instance.Canon);
    }

    [Fact]
    public void LevelProgressFillsByTheDragonsLevel()
    {
        // Level 2 with progress 0.6: the win fills the bar, so the dragon reaches 3 and progress
        // restarts at 0.
        SaveGame.Save("Anthro", 2);
        SaveGame.Save("Anthrop", 0.6f);
        ToFight();
        Run("tap buildingA", "wait 0.3", "tap buildingB", "wait 10");
        Assert.Equal(3, SaveGame.Load("Anthro", 1));
        Assert.Equal(0f, SaveGame.Load("Anthrop", 1f));

        // A second win at level 3 from 0.2 ends at 0.54, short of a full bar, so the level stays
        // 3.
        SaveGame.Save("Anthrop", 0.2f);
        ToFight();
        Run("tap buildingA", "wait 0.3", "tap buildingB", "wait 10");
        Assert.Equal(3, SaveGame.Load("Anthro", 1));
        Assert.Equal(0.54f, SaveGame.Load("Anthrop", 1f), 3);
    }

    /// <summary>Three cannons and their breath take a dragon's 100 life in about 17 s of fire.</summary>
    string ToDeath()
    {
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.Canon = 3;
        return ToFight() + Run("wait 16");
    }

    [Fact]
    public void WatchingAnAdBringsTheSpareDragonIn()
    {
        var output = ToDeath();
        var fallen = Obj("Anthro");
        while (fallen.GetComponent<Animal>().life > 0) output += Run("wait 0.5");
        // 1.5 s after life reaches 0 the replace window offers an ad instead of the game-over
        // panel.
        output += Run("wait 1.5");
        Assert.True(Obj("replacingWindwo").activeSelf);
        Assert.False(Obj("pnGameOver").activeSelf);
        var where = fallen.transform.position;
        // The ad finishes between 0.9 s and 1.1 s. The spare dragon then appears at the fallen
        // one's x and height 143 and takes the camera and forward motion; the fallen dragon and
        // its controls are destroyed.
        output += Run("click WatchToContinue WatchAd", "wait 0.9");
        Assert.True(Obj("replacingWindwo").activeSelf);
        output += Run("wait 0.2");
        var spare = Script<WatchToContinue>().sparePlayers[0];
        Assert.False(Obj("replacingWindwo").activeSelf);
        Assert.True(spare.activeSelf && spare.GetComponent<MalbersInput>().alwaysForward && Obj("spareControls0").activeSelf);
        Assert.Equal(143, spare.transform.position.y, 0);
        Assert.Equal(where.x, spare.transform.position.x, 0);
        Assert.Same(spare.transform, Script<CameraController>().Anchor);
        Assert.False(fallen);
        Assert.False(Obj("playerControls0"));
        Assert.Contains("Ad: finished", output);
        NoErrors(output);
    }

    [Fact]
    public void CancellingTheAdEndsTheGameAndTheCannonsStop()
    {
        var output = ToDeath();
        var fallen = Obj("Anthro");
        while (!Obj("replacingWindwo").activeSelf) output += Run("wait 0.5");
        // Cancelling leads to game over between 1.9 s and 2.1 s later.
        output += Run("click WatchToContinue CancelVedio", "wait 1.9");
        Assert.False(Obj("pnGameOver").activeSelf);
        output += Run("wait 0.2");
        Assert.True(Obj("pnGameOver").activeSelf && !Obj("pnGamePlay").activeSelf);
        Assert.Equal("dragonPicture0", Obj("playerFaileImage").GetComponent<Image>().sprite.name);
        Assert.Contains("Answers LevelEnd: Fail in fight", output);
        output += Run("wait 3");
        // From 3 s after game over, checked every 0.5 s for 4 s, no cannon fireball exists.
        for (int i = 0; i < 8; i++) { Run("wait 0.5"); Assert.Null(Obj("canonFireball")); }
        Assert.False(fallen.activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void WithoutAnAdTheGameIsOver()
    {
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.Canon = 3;
        // With ads off and life cut to 5, the dragon dies within 12 s and goes straight to game
        // over.
        var output = ToFight() + Run("ads off");
        Obj("Anthro").GetComponent<Animal>().life = 5;
        output += Run("wait 12");
        Assert.False(Obj("replacingWindwo").activeSelf);
        Assert.True(Obj("pnGameOver").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void RateUsComesEveryFifthLevelOnceTheTutorialIsDone()
    {
        Preferences.Instance.GameLevel = 5;
        Preferences.Instance.FreshStart = 5;
        SaveGame.Save("CastleValue", 2);
        Start("GamePlay");
        Run("wait 2.9");
        Assert.False(Obj("pnRateUs").activeSelf);
        Run("wait 0.2");
        Assert.True(Obj("pnRateUs").activeSelf);
        Run("click GameManager CancelRatUs");
        Assert.False(Obj("pnRateUs").activeSelf);
        Assert.Equal(0, Preferences.Instance.Rate);
        Run("click GameManager btn_Replay", "wait 3.1");
        // Clicking rate sets Rate to 1, which keeps the panel closed on later replays; cancelling
        // leaves Rate at 0.
        Assert.Contains("OpenURL: store://apps/rate-us", Run("click GameManager ClickRateUs"));
        Assert.Equal(1, Preferences.Instance.Rate);
        Run("click GameManager btn_Replay", "wait 3.1");
        Assert.False(Obj("pnRateUs").activeSelf);

        // With Rate back at 0 the panel still needs FreshStart 5, and level 6 is refused too.
        Preferences.Instance.Rate = 0;
        Preferences.Instance.FreshStart = 4;
        Run("click GameManager btn_Replay", "wait 3.1");
        Assert.False(Obj("pnRateUs").activeSelf);
        Preferences.Instance.FreshStart = 5;
        Preferences.Instance.GameLevel = 6;
        Run("click GameManager btn_Replay", "wait 3.1");
        Assert.False(Obj("pnRateUs").activeSelf);
    }

    [Fact]
    public void TutorialShowsOneStepOrDialogueAtATime()
    {
        Start("GamePlay");
        // ShowDailogue -2 shows tutorialStep0 and leaves dialogue0 hidden.
        Run("wait 3.6", "click panelTutorial ShowDailogue -2", "wait 0.1");
        Assert.True(Obj("tutorialStep0").activeSelf && !Obj("dialogue0").activeSelf);
        // Each call replaces whatever step or dialogue is shown; step 3 also records FreshStart 2.
        Run("click panelTutorial ActiveNewObject 3");
        Assert.True(Obj("tutorialStep3").activeSelf && !Obj("tutorialStep0").activeSelf);
        Assert.Equal(2, Preferences.Instance.FreshStart);
        Run("click panelTutorial ShowDailogue 9", "click panelTutorial ActiveNewObject 1");
        Assert.True(Obj("dialogue9").activeSelf && !Obj("tutorialStep1").activeSelf);
        Run("wait 5");
        Assert.False(Obj("panelTutorial").activeSelf);

        // With FreshStart 5 the same calls change nothing and the panel stays hidden.
        Preferences.Instance.FreshStart = 5;
        Start("GamePlay");
        Run("wait 1", "click panelTutorial ActiveNewObject 3", "click panelTutorial ShowDailogue -3");
        Assert.Equal(5, Preferences.Instance.FreshStart);
        Assert.False(Obj("panelTutorial").activeSelf);
    }

    [Fact]
    public void AFightEndsOnlyOnce()
    {
        ToFight();
        // Whichever ending comes first holds: GameOver first keeps GameLevel at 0 with no complete
        // panel, and LevelComplete first raises it to 1 and blocks game over.
        Run("click GameManager GameOver", "click GameManager LevelComplete", "wait 3.5");
        Assert.True(Obj("pnGameOver").activeSelf);
        Assert.False(Obj("pnLevelComplete").activeSelf);
        Assert.Equal(0, Preferences.Instance.GameLevel);

        ToFight();
        Run("click GameManager LevelComplete", "click GameManager GameOver", "wait 3.5");
        Assert.True(Obj("pnLevelComplete").activeSelf);
        Assert.False(Obj("pnGameOver").activeSelf);
        Assert.Equal(1, Preferences.Instance.GameLevel);
    }
}
