/*
 * Checks the gem economy in the GamePlay scene: spending gems on egg tokens, meat, wood and a
 * dragon, the warning when gems fall short, the ten-gem ad reward, and store packs that add gems
 * only when AppStore.paid is set. Each test starts from the reset save, whose 111 gems, 50 tokens,
 * 33 food, 70 wood and one owned dragon the shortage test asserts. It compares Preferences, the
 * on-screen labels and the analytics lines in the output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GemTests : GameTest
{
    static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

    [Fact]
    public void GemsBuyTokensMeatWoodAndDragons()
    {
        Preferences.Instance.Gem = 2000;
        var output = Start("GamePlay") + Run("wait 4", "click StartScreens ShowBuyEggTokenWindow", "click StartScreens BuyTokkens 500");
        // 500 gems buy 125 tokens on top of the 50 from reset, giving 1500 gems and 175 tokens.
        Assert.Equal((1500, 175), (Preferences.Instance.Gem, Preferences.Instance.EggTokens));
        Assert.Equal(("1500", "175", 175f), (Text("gemText"), Text("tokkenText"), Obj("tokkenSlider").GetComponent<Slider>().value));
        Assert.True(Obj("warnGamePurchaseWindwo").activeSelf && Obj("buyEggTokkenWindow").activeSelf);
        output += Run("click StartScreens ShowBuyMeatWindow", "click StartScreens BuyMeatPieces 200");
        // 200 gems buy 100 meat: 33 rises to 133.
        Assert.Equal((1300, 133), (Preferences.Instance.Gem, Preferences.Instance.Food));
        Assert.Equal("133", Text("foodLabel"));
        output += Run("click StartScreens BuyWoodPieces 1000");
        // 1000 gems buy 250 wood: 70 rises to 320, and 300 gems remain.
        Assert.Equal((300, 320), (Preferences.Instance.Gem, Preferences.Instance.Wood));
        Assert.Equal("320", Text("woodText"));
        // The purchase warning closes between 4.9 s and 5.1 s after the purchases.
        output += Run("wait 4.9");
        Assert.True(Obj("warnGamePurchaseWindwo").activeSelf);
        output += Run("wait 0.2");
        Assert.False(Obj("warnGamePurchaseWindwo").activeSelf);

        var owned = Script<NewDragonsWind>();
        // Owning the dragon for 300 spends the last gems and raises OwnedPlayer to 2. Afterward
        // entries 1 and 2 show child 1, entries 3 and 4 show child 2, and entry 0 shows neither.
        output += Run("click ownedPlayerWindow SetActive true", "click NewDragonsWind OwnedPlayerWithGems 300");
        Assert.Equal((0, 2), (Preferences.Instance.Gem, Preferences.Instance.OwnedPlayer));
        Assert.Equal(new[] { (false, false), (true, false), (true, false), (false, true), (false, true) },
            owned.dragonsButton.Select(b => (b.transform.GetChild(1).gameObject.activeSelf, b.transform.GetChild(2).gameObject.activeSelf)));
        Assert.Equal("0", Text("gemText"));
        Assert.Contains("Answers Custom: Own Player Player Name : Serpent, Gems Amount : 300", output);
        Assert.Contains("Answers Custom: Purchasing Products with gems Product Name : Meat Medium Pack, Invested Gems : 200, Amount : 100", output);
        NoErrors(output);
    }

    [Fact]
    public void TooFewGemsOpenTheWarningAndItsStore()
    {
        var output = Start("GamePlay") + Run("wait 4");
        foreach (var buy in new[] { "StartScreens BuyTokkens 500", "StartScreens BuyMeatPieces 200", "StartScreens BuyWoodPieces 500", "NewDragonsWind OwnedPlayerWithGems 300" })
        {
            output += Run("click " + buy);
            Assert.True(Obj("warnToPurchaseWindwo").activeSelf);
            // The window is closed by hand so each later purchase must open it again.
            Obj("warnToPurchaseWindwo").SetActive(false);
        }
        // Every refused purchase left the reset values unchanged.
        Assert.Equal((111, 50, 33, 70, 1), (Preferences.Instance.Gem, Preferences.Instance.EggTokens, Preferences.Instance.Food, Preferences.Instance.Wood, Preferences.Instance.OwnedPlayer));
        output += Run("click StartScreens ShowWarnToPurchaseWindow", "click StartScreens ShowStore");
        Assert.True(Obj("store").GetComponent<Canvas>().enabled);
        Assert.False(Obj("warnToPurchaseWindwo").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void WatchingAnAdRewardsTenGems()
    {
        var output = Start("GamePlay") + Run("wait 4", "click StartScreens ShowVedioAdWindwo");
        Assert.Equal("Watch Ad", Text("btnWatchVedioLabel"));
        Assert.True(Obj("btnWatchVedio").GetComponent<Button>().enabled);
        output += Run("click StartScreens WatchAd", "wait 1");
        Assert.False(Obj("watchVedioWindow").activeSelf);
        Assert.True(Obj("rewardWindow").activeSelf);
        Assert.Contains("Answers Custom: Reward on Watch ad At Game Level : 0, Gem Amount : 10", output);
        // The 10 gems land after the reward window opens (111 to 121 by 2.1 s), and the reward
        // flag is cleared afterward.
        output += Run("wait 1.1");
        Assert.Equal((121, "121"), (Preferences.Instance.Gem, Text("gemText")));
        output += Run("wait 1");
        Assert.False(Obj("rewardWindow").activeSelf);
        Assert.False(ZalrefenSdk.Instance.rewardUser);

        // With ads off the button reads NO Ad and is disabled.
        output += Run("ads off", "click StartScreens ShowVedioAdWindwo");
        Assert.Equal("NO Ad", Text("btnWatchVedioLabel"));
        Assert.False(Obj("btnWatchVedio").GetComponent<Button>().enabled);
        output += Run("click StartScreens CancelAd");
        Assert.False(Obj("watchVedioWindow").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void UnpaidGemPacksChangeNothing()
    {
        Start("GamePlay");
        foreach (var pack in new[] { "SmallPack", "BagPack", "BarrelPack", "BoxPack", "TrunkPack" })
            Assert.Contains("store: not paid", Run("click PurchaseScript " + pack + " 100"));
        // Unpaid packs leave the reset 111 gems unchanged.
        Assert.Equal(111, Preferences.Instance.Gem);
    }

    [Fact]
    public void PaidGemPacksAddTheirGemsAndRefreshTheOpenWindows()
    {
        AppStore.paid = true;
        var output = Start("GamePlay") + Run("wait 4", "click StartScreens ShowBuyMeatWindow", "click StartScreens ShowStore");
        // Food is changed after the meat window is open, so the label reading 40 after the pack
        // purchase shows the open window was redrawn.
        Preferences.Instance.Food = 40;
        output += Run("click PurchaseScript SmallPack 100");
        Assert.Equal((211, "211"), (Preferences.Instance.Gem, Text("gemText")));
        Assert.False(Obj("store").GetComponent<Canvas>().enabled);
        Assert.Equal("40", Text("foodLabel"));
        output += Run("click PurchaseScript BagPack 500", "click PurchaseScript BarrelPack 1200", "click PurchaseScript BoxPack 5000", "click PurchaseScript TrunkPack 12000");
        // 111 + 100 + 500 + 1200 + 5000 + 12000 = 18911.
        Assert.Equal(18911, Preferences.Instance.Gem);
        Assert.Contains("Answers Custom: InApp Purchase Bundle Name : Small Pak, Price in USD : 3, Game Amount : 100", output);
        Assert.Contains("Answers Custom: InApp Purchase Bundle Name : Trunk Pack, Price in USD : 600, Game Amount : 12000", output);

        // Preferences outlive the session, so the pack bought in MainMenu adds to 18911, giving
        // 23911.
        Start("MainMenu");
        output += Run("click PurchaseScript BoxPack 5000");
        Assert.Equal(23911, Preferences.Instance.Gem);
        NoErrors(output);
    }
}
