/*
 * Drives the menu flow from the opening fade through player selection, the pre-battle countdown
 * and the start of a level, and also runs the gem shop and rewarded-ad windows. Screens are
 * swapped with DOTween slides whose OnComplete callbacks activate the next panel, so most state
 * changes happen after a tween finishes rather than when the button handler returns. Resource
 * counts live in the Preferences singleton: purchases check and spend Gem there, then notify score
 * and fabricCaller. The shared Tutorial panel is hidden or advanced at most steps, and Invoke and
 * InvokeRepeating supply the delays for the fade, the waiting window and the countdown.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StartScreens: MonoBehaviour
{
    [Header("Common")]
    public GameObject fadScreen;
    public GameObject logo;
    public GameObject dragObejct;
    public GameObject startScreen;
    public GameObject startScreenRight;
    public GameObject playerWindow;
    public GameObject playerPanel;

    /// <summary>
    /// Button a is enabled, and its child at index 1 shown, only when a is at most
    /// Preferences.Instance.UnlockPlayer; Attack applies this each time the selection opens.
    /// </summary>
    public Button[] playersButton;
   
    /// <summary>
    /// Indexed by the player number passed to ShowPlayerSpecWindow; one window is slid in to x 0
    /// while the rest sit hidden at x -1990.
    /// </summary>
    public GameObject[] playerSpecWindows;
    public Text txtTimer;

    public Text attackerName;
    public Text defenderName;




    public GameObject panelTutorial;
    public GameObject btnBack;
    public ScoreManagement score;
    public GameObject ownedPlayerWindow;



    [Header("for changin start screen")]
    public Sprite[] imgs;
    /// <summary>
    /// Holds 0 or 1, because the int overload of Random.Range excludes its upper bound; it picks
    /// which sprite of imgs backs the fade screen.
    /// </summary>
    int randomNumber;
    /// <summary>
    /// Chosen once in Start from 0 to 3; WaitingWindow uses it to pick the opponent's displayed
    /// name from names.
    /// </summary>
    int defenderIndex;

    [Header("Waiting window objects")]
    public GameObject waitingWindow;
    public GameObject vs;
    public GameObject windDefender;
    public GameObject winddAttacker;
    public GameObject windTimer;
    public Image btnLeft;
    public Image btnRigh;
    public GameObject buildComponents;


    /// <summary>
    /// Countdown seconds shown in txtTimer before a battle; TimerDercreasing lowers it once per
    /// second and starts the level once it is no longer above 1.
    /// </summary>
    public int timer = 1;
    string[] names = new string[] { "Saqib", "Dany", "Smith", "Mark", "Donald" };
    public SoundManagement sounds;





    [Header("Egg tokken tasks")]
    public GameObject[] tokkens;

  
    /// <summary>
    /// Schedules the fade for one second in and, on game level 1, dialogue 7 for three seconds in.
    /// Both are called through Invoke by method name, so renaming StartFadScreen or ForAward would
    /// make these calls find nothing.
    /// </summary>
    void Start()
    {


        Invoke("StartFadScreen", 1.0f);
        defenderIndex = Random.Range(0, 4);

        randomNumber = Random.Range(0, 2);
        fadScreen.GetComponent<Image>().sprite = imgs[randomNumber];




        if (Preferences.Instance.GameLevel == 1)
        {
            Invoke("ForAward", 3f);
            
        }






        txtTimer.text = timer.ToString();
    }
    /// <summary>
    /// Lets ShowTutorialScreen open the first dialogue at most once per instance.
    /// </summary>
    bool showTutoril;
    void ForAward()
    {
      
        panelTutorial.SetActive(true);
        panelTutorial.GetComponent<Tutorial>().ShowDailogue(7);
    }
    public void ShowTutorialScreen()
    {
        if (!showTutoril)
        {
            showTutoril = true;
            panelTutorial.SetActive(true);
            FindObjectOfType<Tutorial>().ShowDailogue(0);
        }
    }

    /// <summary>
    /// Fades the logo and the fade screen out together over 2.5 seconds. Only the fade screen's
    /// completion swaps to the start screen, shows the tutorial while FreshStart is still 0, and
    /// slides startScreenRight in to x 0.
    /// </summary>
    void StartFadScreen()
    {
        logo.gameObject.GetComponent<Image>().DOFade(0.0f, 2.5f);
        fadScreen.gameObject.GetComponent<Image>().DOFade(0f, 2.5f).OnComplete(() =>
        {
            fadScreen.SetActive(false);
            startScreen.SetActive(true);
            if (Preferences.Instance.FreshStart == 0)
            {
                ShowTutorialScreen();
            }
            startScreenRight.transform.DOLocalMoveX(00f, 0.7f);
        });
    }
    /// <summary>
    /// Unlocks buttons before the transition. For example, with UnlockPlayer 1 and four buttons,
    /// buttons 0 and 1 are enabled with child 1 visible, and buttons 2 and 3 are disabled.
    /// startScreenRight then slides out to x 436. Only when that finishes is the drag view replaced
    /// by the player window, whose panel rises to y 111 before tutorial step 1 shows.
    /// </summary>
    public void Attack()
    {


        for (int a = 0; a < playersButton.Length; a++)
        {
            if (a <= Preferences.Instance.UnlockPlayer)
            {
                playersButton[a].enabled = true;
                playersButton[a].gameObject.transform.GetChild(1).gameObject.SetActive(true);

            }
            else
            {
                playersButton[a].enabled = false;
                playersButton[a].gameObject.transform.GetChild(1).gameObject.SetActive(false);

            }
        }

        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }

        startScreenRight.transform.DOLocalMoveX(436, 0.7f).OnComplete(() =>
        {
            dragObejct.SetActive(false);

            playerWindow.SetActive(true);
            startScreen.SetActive(false);

           
            playerPanel.transform.DOLocalMoveY(111, 0.7f).OnComplete(() =>
            {
                panelTutorial.GetComponent<Tutorial>().ActiveNewObject(1);

            });


        });
        sounds.PlaySound(5);
    }
    /// <summary>
    /// Reverses Attack: the panel drops to y -148, then the player window is swapped back for the
    /// start screen and startScreenRight returns to x 0. The drag object and cameras are restored
    /// only when the drag object is inactive, so calling this while already on the drag view leaves
    /// the cameras as they are.
    /// </summary>
    public void BackToDrag()
    {
        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }
        if (!dragObejct.activeInHierarchy)
        {
            dragObejct.SetActive(true);
            dragCamera.SetActive(true);
            playerCamera.SetActive(false);
        }
        playerPanel.transform.DOLocalMoveY(-148, 0.7f).OnComplete(() =>
        {
            playerWindow.SetActive(false);
            startScreen.SetActive(true);

            startScreenRight.transform.DOLocalMoveX(00f, 0.7f).OnComplete(() =>
            {

               

            });
        });
    }

    /// <summary>
    /// Records the chosen player in Preferences before any animation; TimerDercreasing later reads
    /// that value to decide on the swipe hint.
    /// </summary>
    public void ShowPlayerSpecWindow(int playerNo)

    {
        Preferences.Instance.Player = playerNo;
        wondowNumber = playerNo;
        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }

        playerPanel.transform.DOLocalMoveY(-148, 0.7f).OnComplete(() =>
        {


            // Only the window whose index equals playerNo slides in; a playerNo outside the array
            // leaves every window hidden.
            for (int a = 0; a < playerSpecWindows.Length; a++)
            {
                if (a == playerNo)
                {
                    playerSpecWindows[a].SetActive(true);

                    playerSpecWindows[a].transform.DOLocalMoveX(0f, 0.4f).OnComplete(() =>
                    {
                        // Tutorial step 2 advances only if the tutorial panel is still active when
                        // the slide ends.
                        if (panelTutorial.activeInHierarchy)
                        {
                            panelTutorial.GetComponent<Tutorial>().ActiveNewObject(2);
                        }
                    
                    });
                }
                else
                {
                    playerSpecWindows[a].SetActive(false);
                    playerSpecWindows[a].transform.DOLocalMoveX(-1990f, 0.4f);
                }
            }
        });
        // btnBack hides immediately, while the window swap waits for the panel tween;
        // ClosePlayerSpecWndow shows it again.
        btnBack.SetActive(false);
        sounds.PlaySound(4);
    }

    /// <summary>
    /// The panel rise and the slide-outs start together. Each spec window gets its own 0.3 second
    /// slide-out, and every completion callback re-activates playerWindow and btnBack, so those
    /// calls repeat once per window.
    /// </summary>
    public void ClosePlayerSpecWndow()
    {


        playerPanel.transform.DOLocalMoveY(111, 0.7f);
        foreach (GameObject go in playerSpecWindows)
        {
            go.transform.DOLocalMoveX(-1990f, 0.3f).OnComplete(() =>
            {
                go.SetActive(false);
                playerWindow.SetActive(true);
                btnBack.SetActive(true);

            });
        }
        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }
        
    }


    /// <summary>
    /// With enough food, the amount is handed to GameManager as foodReduceAmount instead of being
    /// deducted here, the screen blinks, and the waiting window opens 2.5 seconds later. Without
    /// enough food, the spec windows slide out and the meat shop opens as each slide finishes.
    /// </summary>
    public void AttackBattle(int requiredFood)
    {
        if (Preferences.Instance.Food >= requiredFood)
        {
            FindObjectOfType<GameManager>().foodReduceAmount = requiredFood;
           
            panelTutorial.GetComponent<Tutorial>().HideAll();
            FindObjectOfType<GameManager>().BlinkingScreen();

            Invoke("WaitingWindow", 2.5f);

            // ClosePlayerSpecWndow re-shows playerWindow when its slides end; TimerDercreasing
            // hides it again when the countdown finishes.
            ClosePlayerSpecWndow();
            if (startScreen.activeInHierarchy)
            {
                startScreenRight.transform.DOLocalMoveX(436, 0.7f).OnComplete(() =>
                {

                    startScreen.SetActive(false);

                });
            }
        }
        else
        {
           
            foreach (GameObject go in playerSpecWindows)
            {
                go.transform.DOLocalMoveX(-1990f, 0.3f).OnComplete(() =>
                {
                    go.SetActive(false);

                    buyMeatPiecesWindow.SetActive(true);
                   

                });
            }
            panelTutorial.GetComponent<Tutorial>().HideAll();
            
        }
       
    }

    /// <summary>
    /// Skips player selection and the food check: after the start screen slides out, the waiting
    /// window follows 1.5 seconds later.
    /// </summary>
    public void StartDirect()
    {
        FindObjectOfType<GameManager>().BlinkingScreen();

        startScreenRight.transform.DOLocalMoveX(436, 0.7f).OnComplete(() =>
        {
            startScreen.SetActive(false);
            Invoke("WaitingWindow", 1.5f);
        });
    }
    void WaitingWindow()
    {

        // Any Gender other than exactly "Male" selects child 1 of winddAttacker.
        if (Preferences.Instance.Gender == "Male")
        {
            winddAttacker.transform.GetChild(0).gameObject.SetActive(true);
           

        }
        else
        {
            winddAttacker.transform.GetChild(1).gameObject.SetActive(true);

        }

        FindObjectOfType<PlayersManagment>().ActivatePlayerWithCamera();

        waitingWindow.SetActive(true);
        defenderName.text = names[defenderIndex];
        attackerName.text = Preferences.Instance.UserName;
        // The reveal is chained: vs drops in over 1.2 seconds, then both side panels bounce to x
        // -640 and 640, then the timer drops to y 25. Only then does the countdown begin, ticking
        // every second after a one-second delay. ManageCanon and sound 6 run at once, before this
        // chain plays.
        vs.transform.DOLocalMoveY(0, 1.2f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            winddAttacker.transform.DOLocalMoveX(-640f, 0.5f).SetEase(Ease.OutBounce);
            windDefender.transform.DOLocalMoveX(640f, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                windTimer.transform.DOLocalMoveY(25f, 0.1f).OnComplete(() =>
                {
                    InvokeRepeating("TimerDercreasing", 1f, 1f);

                });
            });
        });
        FindObjectOfType<GameComplexity>().ManageCanon();
        sounds.PlaySound(6);

    }
    /// <summary>
    /// With the default timer of 1, the first tick starts the level straight away. With timer 3,
    /// the label would show 2, then 1, and the third tick would start it. timer is not reset
    /// afterwards, so a later countdown starts from the value it holds.
    /// </summary>
    void TimerDercreasing()
    {
        if (timer > 1)
        {
            timer--;
            txtTimer.text = timer.ToString();
        }
        else
        {

            // Cancelling the repeating invoke first ensures this branch runs only once per
            // countdown.
            CancelInvoke("TimerDercreasing");
            
            playerWindow.SetActive(false);
            waitingWindow.SetActive(false);

            FindObjectOfType<PlayersManagment>().StartLevelNOw();
            panelTutorial.GetComponent<Tutorial>().ActiveNewObject(3);
           


            // Turns raycasts back on for the btnLeft and btnRigh images so they receive input once
            // play begins.
            btnRigh.raycastTarget = true;
            btnLeft.raycastTarget = true;

            buildComponents.SetActive(false);
            if (Preferences.Instance.Player >= 3)
            {
                // Start moves past 2 and past 3 here, so each of those values leads to one swipe
                // hint. timer is at most 1 in this branch, so with the default value the hint
                // hides after 8 seconds.
                if (Preferences.Instance.Start == 2 || Preferences.Instance.Start == 3)
                {
                    Preferences.Instance.Start++;

                    panelTutorial.SetActive(true);
                    panelTutorial.GetComponent<Tutorial>().ActiveNewObject(4);
                    Invoke("HideSwipFinger", timer + 7);
                }
            }

            breedIcon.SetActive(false);
            sounds.PlaySound(7);
            Fabric.Answers.Answers.LogLevelStart("Start Fight now", null);
        }
    }
    
    void HideSwipFinger()
    {
        panelTutorial.GetComponent<Tutorial>().HideAll();
        panelTutorial.SetActive(false);
    }

    public GameObject store;
    /// <summary>
    /// Shows the store by enabling its Canvas component rather than activating its GameObject, and
    /// closes any open not-enough-gems warning.
    /// </summary>
    public void ShowStore()
    {
        store.GetComponent<Canvas>().enabled = true;
        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }
        if (warnToPurchaseWindwo.activeInHierarchy)
        {
            warnToPurchaseWindwo.SetActive(false);

        }
    }



    public GameObject dragCamera;
    public GameObject playerCamera;

    int wondowNumber;

    public GameObject breedIcon;
    [Header("Buy egg tokens")]
    public GameObject buyEggTokkenWindow;
   
   
   
    public FabricAnalyticsCaller fabricCaller;
    public void ShowBuyEggTokenWindow()
    {
        buyEggTokkenWindow.SetActive(true);
        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }
    }
    public void HideBuyEggTokenWindow()
    {
        buyEggTokkenWindow.SetActive(false);
    }


    /// <summary>
    /// Only 100, 500 and 1000 are priced packs, each giving one token per four gems; for example,
    /// 100 gives 25. Any other amount the player can afford passes the check but matches no case,
    /// so nothing is spent or granted, though the window is still refreshed. When gems fall short,
    /// the purchase warning opens instead.
    /// </summary>
    public void BuyTokkens(int gemCount)
    {
      
        if (Preferences.Instance.Gem >= gemCount)
        {
            switch (gemCount)
            {
                case 100:
                    Preferences.Instance.Gem -= 100;
                    Preferences.Instance.EggTokens += 25;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Egg Token Samll Pack", 100, 25);
                  
                    break;
                case 500:
                    Preferences.Instance.Gem -= 500;
                    Preferences.Instance.EggTokens += 125;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Egg Token Medium Pack", 500, 125);
                   
                    break;
                case 1000:
                    Preferences.Instance.Gem -= 1000;
                    Preferences.Instance.EggTokens += 250;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Egg Token Large Pack", 1000, 250);
                   
                    break;
            }
            // Deactivating and then reactivating the window makes its components run OnDisable and
            // OnEnable again.
            buyEggTokkenWindow.SetActive(false);
            buyEggTokkenWindow.SetActive(true);
        }
        else
        {
            ShowWarnToPurchaseWindow();
        }
    }

    [Header("Buy meat pieces")]
    public GameObject buyMeatPiecesWindow;
    public void ShowBuyMeatWindow()
    {
        buyMeatPiecesWindow.SetActive(true);
        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }
    }

    /// <summary>
    /// Packs trade 75 gems for 50 food, 200 for 100, and 1000 for 500; as in BuyTokkens, unlisted
    /// amounts spend nothing.
    /// </summary>
    public void BuyMeatPieces(int gemCount)
    {
        if (Preferences.Instance.Gem >= gemCount)
        {
            switch (gemCount)
            {
                case 75:
                    Preferences.Instance.Gem -= gemCount;
                    Preferences.Instance.Food += 50;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Meat Small Pack", 75, 50);
                    break;
                case 200:
                    Preferences.Instance.Gem -= gemCount;
                    Preferences.Instance.Food += 100;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Meat Medium Pack", 200, 100);
                    break;
                case 1000:
                    Preferences.Instance.Gem -= gemCount;
                    Preferences.Instance.Food += 500;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Meat Large Pack", 1000, 500);
                    break;
            }
            buyMeatPiecesWindow.SetActive(false);
            buyMeatPiecesWindow.SetActive(true);
        }
        else
        {
            ShowWarnToPurchaseWindow();
        }
    }
    /// <summary>
    /// Closes the meat shop, then runs BackToDrag, which drops the player panel and returns to the
    /// start screen.
    /// </summary>
    public void CloseMeatWindToStartScreen()
    {
        buyMeatPiecesWindow.SetActive(false);
        BackToDrag();
        
    }

    [Header("Buy wood pieces")]
    public GameObject buyWoodWindwo;
    public void ShowButyWoodWindwo()
    {
        buyWoodWindwo.SetActive(true);
        if (panelTutorial.activeInHierarchy)
        {
            panelTutorial.GetComponent<Tutorial>().HideAll();
        }
    }

    /// <summary>
    /// Uses the same prices and four-to-one ratio as BuyTokkens, crediting Wood.
    /// </summary>
    public void BuyWoodPieces(int gemCount)
    {
        if (Preferences.Instance.Gem >= gemCount)
        {
            switch (gemCount)
            {
                case 100:
                    Preferences.Instance.Gem -= gemCount;
                    Preferences.Instance.Wood += 25;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Wood Small Pack", 100, 25);
                    break;
                case 500:
                    Preferences.Instance.Gem -= gemCount;
                    Preferences.Instance.Wood += 125;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Wood Medium Pack", 500, 125);
                    break;
                case 1000:
                    Preferences.Instance.Gem -= gemCount;
                    Preferences.Instance.Wood += 250;
                    score.UpdateAchiements();
                    ShowWarnGamePurchaseWindwo();
                    fabricCaller.PurchasingWithGems("Wood Large Pack", 1000, 250);
                    break;
            }
            buyWoodWindwo.SetActive(false);
            buyWoodWindwo.SetActive(true);
        }
        else
        {
            ShowWarnToPurchaseWindow();
        }
    }


    [Header("Warn to purchas gems")]
    public GameObject warnToPurchaseWindwo;
    public void ShowWarnToPurchaseWindow()
    {
        warnToPurchaseWindwo.SetActive(true);
    }

    public void HideWarnToPurchaseWindow()
    {
        warnToPurchaseWindwo.SetActive(false);
    }

    [Header("Succeded mesage inside game purchasing")]
    public GameObject warnGamePurchaseWindwo;
    /// <summary>
    /// Each call schedules its own hide after 5 seconds, so a second purchase within that time can
    /// hide the message early, on the first call's timer.
    /// </summary>
    public void ShowWarnGamePurchaseWindwo()
    {
        warnGamePurchaseWindwo.SetActive(true);
        Invoke("HideGamePurchaseWindwo", 5f);
    }
    void HideGamePurchaseWindwo()
    {
        warnGamePurchaseWindwo.SetActive(false);
    }

    [Header("Watch Vedio Section")]
    public GameObject watchVedioWindow;
    public GameObject btnWatchVedio;
    public GameObject rewardWindow;
    /// <summary>
    /// Ad availability is checked once when the window opens; the label and button state do not
    /// change while the window stays open.
    /// </summary>
    public void ShowVedioAdWindwo()
    {
        watchVedioWindow.SetActive(true);

        if (ZalrefenSdk.Instance.isRewAvailable())
        {

            btnWatchVedio.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Watch Ad";
            btnWatchVedio.GetComponent<Button>().enabled = true;

        }
        else
        {
            btnWatchVedio.transform.GetChild(0).gameObject.GetComponent<Text>().text = "NO Ad";
            btnWatchVedio.GetComponent<Button>().enabled = false;
        }
    }


    /// <summary>
    /// rewardUser is raised before the ad is shown; HideRewardWindwo lowers it two seconds after
    /// RewardUser runs.
    /// </summary>
    public void WatchAd()
    {

        if (ZalrefenSdk.Instance.isRewAvailable())
        {
            ZalrefenSdk.Instance.rewardUser = true;
            ZalrefenSdk.Instance.showRewPriority();

        }
        watchVedioWindow.SetActive(false);
    }


    /// <summary>
    /// Grants 10 gems through score, logs the reward with the current level, clears
    /// score.temGemCount and closes the popup after two seconds.
    /// </summary>
    public void RewardUser()
    {
        rewardWindow.SetActive(true);
        score.UpdateGems(10);
        Invoke("HideRewardWindwo", 2f);
        fabricCaller.RewardUsers(Preferences.Instance.GameLevel, 10);
        score.temGemCount = 0;
        
    }


    void HideRewardWindwo()
    {
        rewardWindow.SetActive(false);
        ZalrefenSdk.Instance.rewardUser = false;

    }
    public void CancelAd()
    {
        watchVedioWindow.SetActive(false);
    }
}
