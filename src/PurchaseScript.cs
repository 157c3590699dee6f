/*
 * Credits gem packs to the saved gem total and reports each purchase through the analytics caller.
 * Every pack method adds its gem argument to Preferences.Instance.Gem and sends a pack name, a
 * fixed number and the gem count. When menu is false it then redraws the counters, hides the store
 * canvas and restarts whichever start-screen windows are open.
 */
using UnityEngine;

public class PurchaseScript : MonoBehaviour {
    public GameObject store;

    public ScoreManagement score;
    public StartScreens startScreen;
    public FabricAnalyticsCaller fabricCaller;
    /// <summary>
    /// When true, the pack methods stop after crediting and reporting, leaving the store and
    /// windows as they are.
    /// </summary>
    public bool menu;

    // Use this for initialization
    void Start () {
        
    }

    /// <summary>
    /// Adds the gems at once, unlike the stepped count-up in ScoreManagement.UpdateGems.
    /// </summary>
    public void SmallPack(int gem)
    {
        Preferences.Instance.Gem += gem;
        fabricCaller.InAppPurchaseOfGems("Small Pak", 3, gem);
        if (!menu)
        {
            UpdatActiveScreens();
        }
    }

    public void BagPack(int gem)
    {
        Preferences.Instance.Gem += gem;
        fabricCaller.InAppPurchaseOfGems("Bag Pack", 29, gem);
        if (!menu)
        {
            UpdatActiveScreens();
        }
    }
    public void BarrelPack(int gem)
    {
        Preferences.Instance.Gem += gem;
        fabricCaller.InAppPurchaseOfGems("Barrel Pack", 80, gem);
        if (!menu)
        {
            UpdatActiveScreens();
        }
    }
    public void BoxPack(int gem)
    {
        Preferences.Instance.Gem += gem;
        fabricCaller.InAppPurchaseOfGems("Box Pack", 300, gem);
        if (!menu)
        {
            UpdatActiveScreens();
        }
    }
    public void TrunkPack(int gem)
    {
        Preferences.Instance.Gem += gem;
        fabricCaller.InAppPurchaseOfGems("Trunk Pack", 600, gem);
        if (!menu)
        {
            UpdatActiveScreens();
        }
    }

    /// <summary>
    /// Redraws the counters from Preferences and hides the store canvas. It then turns each open
    /// window off and on so that its OnDisable and OnEnable run again and it can redraw with the
    /// new total; closed windows stay closed.
    /// </summary>
    void UpdatActiveScreens()
    {
        score.UpdateAchiements();
        store.GetComponent<Canvas>().enabled = false;

        if (startScreen.ownedPlayerWindow.activeInHierarchy)
        {
            startScreen.ownedPlayerWindow.SetActive(false);
            startScreen.ownedPlayerWindow.SetActive(true);
        }

        if (startScreen.buyEggTokkenWindow.activeInHierarchy)
        {
            startScreen.buyEggTokkenWindow.SetActive(false);
            startScreen.buyEggTokkenWindow.SetActive(true);
        }

        if (startScreen.buyMeatPiecesWindow.activeInHierarchy)
        {
            startScreen.buyMeatPiecesWindow.SetActive(false);
            startScreen.buyMeatPiecesWindow.SetActive(true);
        }

        if (startScreen.buyWoodWindwo.activeInHierarchy)
        {
            startScreen.buyWoodWindwo.SetActive(false);
            startScreen.buyWoodWindwo.SetActive(true);
        }
    }
}
