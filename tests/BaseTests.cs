/*
 * Drives the GamePlay scene through text commands and checks what it shows and stores. Each test
 * seeds Preferences.Instance or SaveGame first, loads the scene with Start, then calls Run with
 * steps such as "wait seconds", "tap object", "click script method argument" and "ads on" or "ads
 * off". The strings these calls return are joined into output, searched with Assert.Contains for
 * expected log lines and passed to NoErrors at the end. Progress is read back through Shown, the
 * FreshStart counter that advances with each dialogue, resource counts and saved keys.
 */
using System.Linq;
using BayatGames.SaveGameFree;
using BayatGames.SaveGameFree.Examples;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BaseTests : GameTest
{
    /// <summary>
    /// Reads activeInHierarchy, so an object under a hidden parent counts as not shown; checks that
    /// need the object's own flag, whatever its parents, read activeSelf directly.
    /// </summary>
    static bool Shown(string name) { return Obj(name).activeInHierarchy; }

    [Fact]
    public void CastleIsBuiltWithWoodAfterItsCountdown()
    {
        Preferences.Instance.GameLevel = 2;
        // FreshStart 2 with GameLevel 2 starts the scene before the castle exists; after the 3.1 s
        // wait dialogue3 appears and the counter moves to 3.
        Preferences.Instance.FreshStart = 2;
        var output = Start("GamePlay");
        Assert.True(Shown("castleSite") && !Shown("castle") && !Shown("Egg"));
        output += Run("wait 3.1");
        Assert.True(Shown("dialogue3"));
        Assert.Equal(3, Preferences.Instance.FreshStart);
        output += Run("tap Castle");
        Assert.True(Shown("buildPanel") && !Shown("Castle"));
        // With 24 wood the build fails with the Buy Wood message and no Finish button; with 30 it
        // succeeds and 5 wood is left afterwards, so in this run the castle takes 25 wood.
        Preferences.Instance.Wood = 24;
        Assert.Contains("Buy Wood", Run("click BuildByRayCast BuildCastle", "wait 2"));
        Assert.False(Shown("Finish"));
        Preferences.Instance.Wood = 30;
        output += Run("click BuildByRayCast BuildCastle", "wait 2");
        Assert.Equal("32", Obj("castleTimer").GetComponent<Text>().text);
        Assert.True(Shown("Finish") && !Shown("castleWinddow"));
        // The timer text still reads 32 after 3 s with the finish panel open, and once the panel
        // is cancelled the castle is not there at 30.9 s but is at 31.1 s.
        output += Run("tap Finish", "wait 3");
        Assert.True(Shown("finishPanel"));
        Assert.Equal("32", Obj("castleTimer").GetComponent<Text>().text);
        output += Run("click BuildByRayCast CancelFinishWindwo", "wait 30.9");
        Assert.False(Shown("castle"));
        output += Run("wait 0.2");
        Assert.True(Shown("castle") && !Shown("castleSite"));
        // A finished castle is stored as CastleValue 2, the value the other tests save to start
        // with the castle already built.
        Assert.Equal(2, SaveGame.Load("CastleValue", 0));
        Assert.Equal(5, Preferences.Instance.Wood);
        Assert.True(Obj("dialogue4").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void AVideoFinishesTheCastleAtOnceAndTheStoreOpensFromItsWindow()
    {
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.FreshStart = 2;
        var output = Start("GamePlay") + Run("wait 3.1", "tap Castle", "click BuildByRayCast ShowStore");
        Assert.True(Obj("store").GetComponent<Canvas>().enabled);
        Assert.True(!Shown("castleWinddow") && Shown("Castle"));
        output += Run("click BuildByRayCast CloseStore");
        Assert.True(!Obj("store").GetComponent<Canvas>().enabled && Shown("buildPanel"));
        // With ads off, asking for a video leaves the castle unbuilt and the finish panel closed;
        // the scene is then restarted with ads on to show the video path finishing it at once.
        output += Run("click BuildByRayCast BuildCastle", "wait 1", "tap Finish", "ads off", "click BuildByRayCast WatchVedioAndFinish", "wait 1");
        Assert.Equal("31", Obj("castleTimer").GetComponent<Text>().text);
        Assert.False(Shown("finishPanel") || Shown("castle"));
        output += Start("GamePlay") + Run("wait 3.1", "tap Castle", "click BuildByRayCast BuildCastle", "wait 1", "tap Finish", "ads on", "click BuildByRayCast WatchVedioAndFinish");
        Assert.True(Shown("castle") && !Shown("castleSite"));
        Assert.Equal(2, SaveGame.Load("CastleValue", 0));
        // The video finish is told apart from the countdown by the ad log line in the collected
        // output.
        Assert.Contains("Ad: playing", output);
        output += Run("wait 5");
        Assert.Equal("33", Obj("castleTimer").GetComponent<Text>().text);
        NoErrors(output);
    }

    [Theory]
    [InlineData(3, "dialogue6", 4)]
    [InlineData(6, "dialogue8", 7)]
    public void TheTutorialGoesOnWhereItStopped(int freshStart, string dialogue, int next)
    {
        // Saving CastleValue 2 first makes the castle, not its site, appear; each case checks
        // which dialogue follows a saved counter, 3 leading to dialogue6 and 4, 6 leading to
        // dialogue8 and 7.
        SaveGame.Save("CastleValue", 2);
        Preferences.Instance.GameLevel = 2;
        Preferences.Instance.FreshStart = freshStart;
        Start("GamePlay");
        Assert.True(Shown("castle") && Shown("Egg") && !Shown("castleSite"));
        Run("wait 3.1");
        Assert.True(Shown(dialogue));
        Assert.Equal(next, Preferences.Instance.FreshStart);
    }

    [Fact]
    public void HandHintsShowUntilFirstTapped()
    {
        Start("GamePlay");
        Assert.True(Shown("eggHandAnim") && Shown("breedHandAnim") && Shown("castleHandAnim"));
        // The first tap on the egg and on Breed hides that hint and stores 1 in its preference, so
        // on the second Start neither hint comes back.
        Run("wait 4", "tap Egg");
        Assert.True(Shown("getEggTokkenWindow") && !Shown("eggHandAnim"));
        Run("tap Breed");
        Assert.True(Shown("panelPlayers") && !Shown("breedHandAnim"));
        Assert.Equal((1, 1), (Preferences.Instance.EggHandAnim, Preferences.Instance.BreedHandAnim));
        Start("GamePlay");
        Assert.False(Shown("eggHandAnim") || Shown("breedHandAnim"));
    }

    [Fact]
    public void MeatAndWoodFlyToTheirCountersAndMoveTheTutorialOn()
    {
        SaveGame.Save("CastleValue", 2);
        Preferences.Instance.FreshStart = 4;
        // FreshStart 4 is the step at which the meat can be collected; collecting it moves the
        // counter to 6 and shows dialogue5.
        var output = Start("GamePlay") + Run("wait 4");
        var meat = Obj("Meat");
        output += Run("tap Meat");
        // Tapping the meat removes its Rotate component at once; 0.5 s later the meat has reached
        // woodReachPos and is switched off.
        Assert.Null(meat.GetComponent<Rotate>());
        output += Run("wait 0.5");
        Assert.False(meat.activeSelf);
        Assert.Equal(Obj("woodReachPos").transform.position, meat.transform.position);
        Assert.Equal(6, Preferences.Instance.FreshStart);
        Assert.True(Shown("dialogue5"));
        output += Run("wait 1");
        // The food count and its text are checked only after a further second, both reading 46.
        Assert.Equal(46, Preferences.Instance.Food);
        Assert.Equal("46", Obj("foodText").GetComponent<Text>().text);
        output += Run("tap Wood", "wait 1.5");
        Assert.Equal(78, Preferences.Instance.Wood);
        // The second wood tap adds 8, from 78 to 86; the restart afterwards checks that counter 6
        // resumes at dialogue8 and becomes 7.
        output += Run("tap Wood", "wait 1.4");
        Assert.Equal(86, Preferences.Instance.Wood);
        Start("GamePlay");
        Run("wait 3.1");
        Assert.True(Shown("dialogue8"));
        Assert.Equal(7, Preferences.Instance.FreshStart);
        NoErrors(output);
    }

    [Fact]
    public void BreedingHatchesTheNextDragonAndUnlocksIt()
    {
        // ShowEggWindwo 2 opens only the third of the five egg windows; BreedEgg 40 then spends 40
        // tokens, which leaves 10 when the dragon is unlocked.
        var output = Start("GamePlay") + Run("wait 4", "tap Breed", "click BuildByRayCast ShowEggWindwo 2", "wait 1");
        Assert.False(Shown("panelPlayers"));
        Assert.Equal(new[] { false, false, true, false, false }, Script<BuildByRayCast>().eggWindows.Select(w => w.activeSelf));
        output += Run("click BuildByRayCast BreedEgg 40", "wait 1");
        Assert.False(Shown("startScreen") || Shown("panelEggWindows"));
        Assert.True(Shown("eggProduction") && !Shown("breedIcon"));
        Assert.Equal("sound9", Obj("audiosSourcSounds").GetComponent<AudioSource>().lastPlayed.name);
        // The egg becomes active after about 18 s, the hatched dragon shows 2 s later, then the
        // fade screen, and the unlock is recorded 1.6 s after that.
        output += Run("wait 18.1");
        Assert.True(Obj("dragonEgg").GetComponent<DragonEgg>().enabled);
        output += Run("wait 2");
        Assert.True(Shown("hatchedDragon1"));
        output += Run("wait 3");
        Assert.True(Shown("fadScreen"));
        output += Run("wait 1.6");
        Assert.Equal(1, Preferences.Instance.UnlockPlayer);
        Assert.Equal(10, Preferences.Instance.EggTokens);
        // Obj is checked as a bool here, so the egg production object must have been destroyed,
        // not just hidden.
        Assert.False(Obj("eggProduction"));
        Assert.Contains("Answers Custom: Unlock Player Player Name : DRAKE, At Game Level : 0", output);
        output += Run("wait 1.5");
        Assert.True(Shown("playerWindow") && Script<StartScreens>().playersButton[1].enabled);
        Assert.True(Shown("dialogue9"));
        NoErrors(output);
    }

    [Fact]
    public void TooFewTokensOpenTheTokenStore()
    {
        // BreedEgg 60 asks for more tokens than the start holds, so the token store opens instead
        // of production.
        var output = Start("GamePlay") + Run("wait 4", "tap Breed", "click BuildByRayCast ShowEggWindwo 0", "click BuildByRayCast BreedEgg 60");
        Assert.True(Shown("buyEggTokkenWindow") && !Shown("eggProduction"));
        // A 500-gem price fails with a warning and leaves the 111 gems as they are; a 100-gem
        // price leaves 11 gems, and the 25-token pack raises the tokens to 75.
        output += Run("click BuildByRayCast BuyTokkenPack1 500");
        Assert.True(Shown("warnToPurchaseWindwo"));
        Assert.Equal(111, Preferences.Instance.Gem);
        output += Run("click BuildByRayCast BuyTokkenPack1 100");
        Assert.Equal((11, 75), (Preferences.Instance.Gem, Preferences.Instance.EggTokens));
        Assert.True(Shown("warnGamePurchaseWindwo"));
        Assert.Contains("Answers Custom: Purchasing Products with gems Product Name : Egg Token Samll Pack, Invested Gems : 100, Amount : 25", output);
        NoErrors(output);
    }

    /// <summary>Wins the token fight that the egg token pack starts.</summary>
    string WinTokenFight(int pack)
    {
        // Opens the chosen egg token pack, picks the first dragon, starts the fight and taps
        // buildingA and buildingB; the waits give each step time to finish.
        return Start("GamePlay") + Run("wait 4", "tap Egg", "wait 0.1", "click eggPack" + pack + " OnClickThisButton", "wait 1.5", "click StartScreens ShowPlayerSpecWindow 0",
            "wait 1.2", "click StartScreens AttackBattle 10", "wait 8", "tap buildingA", "wait 0.3", "tap buildingB", "wait 10");
    }

    [Fact]
    public void EggTokenPacksGiveFiveTokensAWinAndOpenTheNextWhenUsedUp()
    {
        SaveGame.Save("CastleValue", 2);
        var output = Start("GamePlay") + Run("wait 4", "tap Egg", "wait 0.1");
        var packs = Script<GameManager>().eggTokkenPackages;
        Assert.True(packs[0].transform.GetChild(0).gameObject.activeSelf && packs[0].GetComponent<Button>().enabled);
        Assert.True(packs[1].transform.GetChild(2).gameObject.activeSelf && !packs[1].GetComponent<Button>().enabled);
        Assert.Equal("4", Obj("usesLeft").GetComponent<Text>().text);

        output += WinTokenFight(0);
        // One win adds 5 tokens, giving 55, and leaves 3 uses under eggPack01 and 5 under
        // eggPack02.
        Assert.Equal(55, Preferences.Instance.EggTokens);
        Assert.Equal((3, 5), (SaveGame.Load("eggPack01", 0), SaveGame.Load("eggPack02", 0)));
        // Setting eggPack01 to 1 makes the next win use up the first pack, which is then shown by
        // its second child and refuses clicks, while the second pack's button becomes enabled.
        SaveGame.Save("eggPack01", 1);
        output += WinTokenFight(0);
        Assert.Equal(2, SaveGame.Load("eggPack0", 0));
        Assert.Equal((1, 4), (SaveGame.Load("eggPack1", 0), SaveGame.Load("eggPack11", 0)));
        Start("GamePlay");
        Run("wait 4", "tap Egg", "wait 0.1");
        packs = Script<GameManager>().eggTokkenPackages;
        Assert.True(packs[0].transform.GetChild(1).gameObject.activeSelf && packs[1].GetComponent<Button>().enabled);
        Assert.Contains("click: eggPack0 is off", Run("click eggPack0 OnClickThisButton"));
        Assert.True(Shown("getEggTokkenWindow"));
        NoErrors(output);
    }

    [Fact]
    public void DragonHouseStepsThroughTheDragons()
    {
        var output = Start("GamePlay") + Run("wait 4", "tap Dingon");
        Assert.True(Shown("internalObjects") && Shown("playerHouseWindwo"));
        Assert.False(Shown("startScreen") || Shown("externalCamera") || Shown("environment") || Obj("Dingon").GetComponent<BoxCollider>().enabled);
        var house = Script<PlayerHouse>();
        output += Run("wait 15");
        Assert.InRange(Obj("rotateObject").transform.rotation.eulerAngles.y, 40, 120);
        // Preious on the first dragon keeps it shown, and five Next clicks end on index 4, not 5
        // and not back at 0, so stepping stops at both ends instead of wrapping.
        output += Run("click PlayerHouse Preious");
        Assert.True(house.players[0].activeSelf);
        for (int i = 1; i <= 5; i++) output += Run("click PlayerHouse Next");
        Assert.True(house.players[4].activeSelf && house.playerSpecs[4].activeSelf && !house.players[0].activeSelf);
        output += Run("click PlayerHouse Preious");
        Assert.True(house.players[3].activeSelf && !house.players[4].activeSelf);
        // HidePlayers restores the outside view and turns the house collider back on, so the house
        // can be tapped again.
        output += Run("click PlayerHouse HidePlayers");
        Assert.True(Shown("startScreen") && Shown("externalCamera") && Shown("environment") && !Shown("internalObjects"));
        Assert.True(Obj("Dingon").GetComponent<BoxCollider>().enabled);
        NoErrors(output);
    }
}
