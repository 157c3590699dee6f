/*
 * Runs the base screen. Each tap or click is raycast against `layers` and sent, by the name of the
 * object it hits, to the castle, finish, breeding, egg-token or dragon-house windows, or it flies
 * a meat or wood piece to its counter with a DOTween move. Tutorial progress is kept in
 * `Preferences.Instance.FreshStart`: `Start` picks the dialogue to schedule, and the dialogue
 * methods and the meat callback move it through 3, 4, 5, 6 and 7. Building a castle is a
 * countdown. `BuildCastle` starts `Timer` once a second, the finish window can pause the countdown
 * or end it early with a rewarded video, and finishing saves `castleSaveValue` under
 * "CastleValue".
 */
using DG.Tweening;
using UnityEngine;
using BayatGames.SaveGameFree;
using UnityEngine.UI;

namespace BayatGames.SaveGameFree.Examples
{
    public class BuildByRayCast : MonoBehaviour
    {
        /// <summary>
        /// `Update` turns the mouse position into the pick ray through this camera's
        /// `ScreenPointToRay`.
        /// </summary>
        public Camera myCam;
        /// <summary>
        /// Its `touch` flag is checked before a mouse click is handled.
        /// </summary>
        public PreventRayUI prventRay;
        public GameObject panelTutorial;
        public ScoreManagement score;
        public StartScreens startScreens;

        [Header("For placing Castle")]
        public LayerMask layers;
        public GameObject castle;
        public GameObject castleWinddow;
        public GameObject placingCastleObject;
        public Text txtWoodAmount;
        public Text txtTimer;
        public GameObject finish3D;
        public GameObject breedHandAnim;

        [Header("For egg")]
        public GameObject egg;
        public GameObject panelPlayers;
        public GameObject panelEggWindows;
        public GameObject eggProduction;
        public GameObject[] eggWindows;
        public GameObject eggHandAnim;
        public GameObject castleHandAnim;
        /// <summary>
        /// `Start` loads this from "CastleValue", and zero there means no castle exists yet. It is
        /// incremented in `BuildCastle` and again when the build completes.
        /// </summary>
        public int castleSaveValue;
        public GameObject panelStore;

        [Header("Pointing breeding castle")]
        public Transform pointBreedCasltpos;

        [Header("Pointing to egg")]
        public Transform pointingEggPos;

        [Header("Pointing meat pieces")]
        public GameObject dragCamera;
        public Transform meatPointingPos;

        /// <summary>
        /// Countdown for the castle build, shown in `txtTimer`. It is never reset, so a paused
        /// build resumes from where it stopped. Starting from 35, the ticks show 34 down to 1, and
        /// the tick after 1 completes the build.
        /// </summary>
        int time = 35;
        /// <summary>
        /// The castle object that was last tapped. It stays hidden while the castle window is open,
        /// `HideCastleWindwo` shows it again, and `BuildCastle` destroys it.
        /// </summary>
        GameObject castleClickObject;

        [Header("For showing egg tooken window")]
        public GameObject getEggTokkenWindow;

        [Header("For adding meat")]
        public Transform woodReachPos;

        [Header("For adding wood")]
        public Transform foodReachPoint;
        /// <summary>
        /// Holds the index most recently passed to `ShowEggWindwo`.
        /// </summary>
        int windowValue;

        [Header("For buying egg tokens")]
        public GameObject buyEggTokenWindwo;
        public FabricAnalyticsCaller fabricCaller;

        void Start()
        {

            // A value of 0 means the hint was never dismissed. Tapping Egg or Breed in `Update`
            // sets these flags to 1, so each hint appears until the first such tap.
            if (Preferences.Instance.EggHandAnim == 0)
            {
                // Hand Animation on Egg for breeding.
                eggHandAnim.SetActive(true);

            }

            if(Preferences.Instance.BreedHandAnim == 0)
            {
                // Hand Animation on Castle for breeding.
                breedHandAnim.SetActive(true);
                castleHandAnim.SetActive(true);
            }

            txtWoodAmount.text = Preferences.Instance.Wood.ToString();
            // The current field value is the default, so without a saved key the value set in the
            // inspector stays.
            castleSaveValue = SaveGame.Load<int>("CastleValue", castleSaveValue);
            if (castleSaveValue == 0)
            {
                // With no castle, the placing tutorial starts only once both `FreshStart` and
                // `GameLevel` are at least 2. Otherwise none of these objects are toggled here.
                if (Preferences.Instance.FreshStart >= 2 && Preferences.Instance.GameLevel >= 2)
                {
                    castle.SetActive(false); //Tutorial
                    placingCastleObject.SetActive(true); //Tutorial
                    egg.SetActive(false);
                    panelTutorial.SetActive(true);
                    Invoke("ShowDailogue", 3.0f);
                }                
            }
            else
            {
                // With a castle saved, the built castle and the egg are shown instead of the
                // placing object, from level 1 up.
                if(Preferences.Instance.GameLevel >= 1)
                {
                    castle.SetActive(true); //Tutorial
                    placingCastleObject.SetActive(false); //Tutorial
                    egg.SetActive(true);
                }


            }

            // With a castle already saved, `FreshStart` 3 resumes at the meat step and 6 at the
            // breeding step. Each dialogue method stores the value that follows its step.
            if (castleSaveValue != 0)
            {
                if (Preferences.Instance.FreshStart == 3)
                {
                    Invoke("ShowDialogueForGettingMeat", 3.0f);
                }
                else if( Preferences.Instance.FreshStart == 6)
                {
                    Invoke("ShowDialogueForBreeding", 3.0f);
                }
            }
            

        }

        /// <summary>
        /// Shows tutorial dialogue 3 and pans the drag camera to the breeding castle over one
        /// second. Setting `FreshStart` to 3 makes a later `Start` that finds a castle continue
        /// with the meat dialogue.
        /// </summary>
        void ShowDailogue()
        {
            panelTutorial.SetActive(true);
            panelTutorial.GetComponent<Tutorial>().ShowDailogue(3);
            dragCamera.transform.DOMove(pointBreedCasltpos.transform.position, 1.0f);
            Preferences.Instance.FreshStart = 3;

            
        }

        /// <summary>
        /// Called from the meat callback at step 5. It shows dialogue 5, pans to the egg and stores
        /// 6, so the next `Start` shows the breeding dialogue.
        /// </summary>
        void ShowDailogueForEggTokken()
        {
            panelTutorial.SetActive(true);
            panelTutorial.GetComponent<Tutorial>().ShowDailogue(5);
            dragCamera.transform.DOMove(pointingEggPos.transform.position, 1.0f);
            Preferences.Instance.FreshStart = 6;
        }

        /// <summary>
        /// Shows dialogue 6 and pans to the meat pieces. Storing 4 makes the next meat pickup
        /// advance the tutorial.
        /// </summary>
        void ShowDialogueForGettingMeat()
        {
            panelTutorial.SetActive(true);
            panelTutorial.GetComponent<Tutorial>().ShowDailogue(6);
            dragCamera.transform.DOMove(meatPointingPos.transform.position, 1.0f);
            Preferences.Instance.FreshStart = 4;

        }

        /// <summary>
        /// Last tutorial step shown here: dialogue 8, a pan back to the breeding castle, and
        /// `FreshStart` set to 7.
        /// </summary>
        void ShowDialogueForBreeding()
        {
            panelTutorial.SetActive(true);
            panelTutorial.GetComponent<Tutorial>().ShowDailogue(8);
            dragCamera.transform.DOMove(pointBreedCasltpos.transform.position, 1.0f);
            Preferences.Instance.FreshStart = 7;
        }

        void Update()
        {
            // Because && binds tighter than ||, the `prventRay.touch` check applies only to mouse
            // clicks. A touch that has just begun always casts. Both paths build the ray from
            // `Input.mousePosition`.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0) && prventRay.touch)
            {
                RaycastHit hit;
                Ray ray = myCam.ScreenPointToRay(Input.mousePosition);

                // The cast has unlimited range and is limited to `layers`. Branches are chosen by
                // exact GameObject name, so renaming a scene object silently disables its branch.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layers))
                {
                    if (hit.transform.gameObject.name == "Castle")
                    {
                        ShowCastleWindwo();
                        // The castle is stored so that closing the window can show it again. It is
                        // hidden while the window is up.
                        castleClickObject = hit.transform.gameObject;
                        castleClickObject.SetActive(false);
                    }else if (hit.transform.gameObject.name == "Finish")
                    {
                        ShowFinishWindo();
                        finish3D.SetActive(false);
                    }
                    else if (hit.transform.gameObject.name == "Breed")
                    {
                        ShowPlayerPanel();
                        // Dismisses the breeding hint for good, since `Start` shows it only while
                        // the flag is 0.
                        Preferences.Instance.BreedHandAnim = 1;
                        breedHandAnim.SetActive(false);
                    }

                    // For Meat And Wood Pieces
                    else if (hit.transform.gameObject.name == "Meat")
                    {
                        // Removing `Rotate` stops the idle spin so it does not fight the tween
                        // that follows.
                        Destroy(hit.transform.gameObject.GetComponent<Rotate>());
                        AddingMeat(hit.transform.gameObject);

                    }
                    else if (hit.transform.gameObject.name == "Wood")
                    {
                        Destroy(hit.transform.gameObject.GetComponent<Rotate>());
                        AddingWood(hit.transform.gameObject);

                    }
                    else if (hit.transform.gameObject.name == "Egg")
                    {
                        // Tapping the egg opens the token window and dismisses the egg hint
                        // permanently.
                        ShowEggTokkenWindow();
                        Preferences.Instance.EggHandAnim = 1;
                        eggHandAnim.SetActive(false);
                    }
                    else if (hit.transform.gameObject.name == "Dingon")
                    {
                        // The tapped dragon house must carry a `PlayerHouse` component.
                        hit.transform.gameObject.GetComponent<PlayerHouse>().ShowPlayers();
                    }


                }
            }
        }

        void ShowEggTokkenWindow()
        {
            getEggTokkenWindow.SetActive(true);
        }

        /// <summary>
        /// Moves the piece to `woodReachPos` in 0.5 s. When the move ends, it adds 13 through
        /// `UpdateFood1` and hides the piece. If the tutorial is at step 4, the first pickup stores
        /// 5 and opens the egg-token dialogue, which then stores 6.
        /// </summary>
        void AddingMeat(GameObject meat)
        {
            meat.transform.DOMove(woodReachPos.transform.position, 0.5f).OnComplete(() => {

                score.UpdateFood1(13);
                meat.SetActive(false);

                if(Preferences.Instance.FreshStart == 4)
                {
                    Preferences.Instance.FreshStart = 5;
                    ShowDailogueForEggTokken();
                }
                
            });
        }

        /// <summary>
        /// Same flow as `AddingMeat`: a 0.5 s flight to `foodReachPoint`, then 8 wood. The tutorial
        /// is not advanced.
        /// </summary>
        void AddingWood(GameObject wood)
        {
            wood.transform.DOMove(foodReachPoint.transform.position, 0.5f).OnComplete(() => {

                score.UpdateWood(8);
                wood.SetActive(false);

            });
        }


        /// <summary>
        /// Child 0 holds the build panel and child 1 the finish panel. Opening from a castle tap
        /// shows only the build panel.
        /// </summary>
        void ShowCastleWindwo()
        {
            castleWinddow.SetActive(true);
            castleWinddow.transform.GetChild(0).gameObject.SetActive(true);
            castleWinddow.transform.GetChild(1).gameObject.SetActive(false);
        }

        /// <summary>
        /// Assumes a castle was tapped first, because it re-shows `castleClickObject`.
        /// </summary>
        public void HideCastleWindwo()
        {
            castleWinddow.SetActive(false);
            castleWinddow.transform.GetChild(0).gameObject.SetActive(false);
            castleWinddow.transform.GetChild(1).gameObject.SetActive(false);
            castleClickObject.SetActive(true);
        }

        void ShowPlayerPanel()
        {
            panelPlayers.SetActive(true);

        }

        /// <summary>
        /// `windowNo` indexes `eggWindows`. That window is activated and slides to local x 0, and
        /// every other window is hidden and pushed to x 2000, all over one second. For example, 1
        /// with three windows slides in window 1 and pushes 0 and 2. An index out of range shows
        /// none.
        /// </summary>
        public void ShowEggWindwo(int windowNo)
        {
            windowValue = windowNo;
            panelPlayers.SetActive(false);
            panelEggWindows.SetActive(true);
            for (int i = 0; i < eggWindows.Length; i++)
            {
                if (i == windowNo)
                {
                    eggWindows[i].SetActive(true);
                    eggWindows[i].transform.DOLocalMoveX(0,1.0f);
                }
                else
                {
                    eggWindows[i].SetActive(false);
                    eggWindows[i].transform.DOLocalMoveX(2000,1.0f);
                }
            }
        }

        /// <summary>
        /// Pushes every window to x 2000. Each tween's completion deactivates the panel, so the
        /// panel closes about one second later. With an empty array, the panel stays open.
        /// </summary>
        public void HidEggWindwo()
        {
            foreach (GameObject eggWindow in eggWindows)
            {
                eggWindow.transform.DOLocalMoveX(2000, 1.0f).OnComplete(() => 
                {
                    panelEggWindows.SetActive(false);
                });

               
            }

        }

        /// <summary>
        /// Requires at least `eggCount` tokens and passes that count to `ProducingNewDragon`. No
        /// tokens are subtracted in this method. When there are too few tokens, the buy-token
        /// window opens instead.
        /// </summary>
        public void BreedEgg(int eggCount)
        {
            if(Preferences.Instance.EggTokens >= eggCount)
            {
                FindObjectOfType<StartScreens>().startScreen.SetActive(false);
                eggProduction.SetActive(true);
                eggProduction.GetComponent<ProducingNewDragon>().eggTokens = eggCount;
                HidEggWindwo();
                // The panel is closed at once. The slide started by `HidEggWindwo` then finishes
                // on a hidden panel, and its callback closes it again.
                panelEggWindows.SetActive(false);
                FindObjectOfType<SoundManagement>().PlaySound(9);
            }
            else
            {
                buyEggTokenWindwo.SetActive(true);
            }
           

        }

        public void BuildCastle()
        {
            // Needs the 25 wood that Timer takes when the castle stands.
            if(Preferences.Instance.Wood >= 25)
            {

                // Call for Achiement
                score.UpdateAchiements();

                HideCastleWindwo();
                // The first tick runs immediately and then one runs every second.
                InvokeRepeating("Timer", 0,1);
                // This is counted here and again when the build completes, in `Timer` or
                // `WatchVedioAndFinish`. `Start` only compares the value with zero.
                castleSaveValue++;
                SaveGame.Load<int>("CastleValue", castleSaveValue);
                // The tapped castle is gone for good, and taps on the Finish object take over.
                Destroy(castleClickObject.gameObject);
                finish3D.SetActive(true);
            }
            else
            {
                print("Buy Wood");
            }
            
        }

        /// <summary>
        /// Each tick lowers `time` while it is at least 2 and shows the result. At 1, the tick
        /// completes the build: it stops repeating, swaps the placing object for the castle, opens
        /// tutorial dialogue 4, saves the count and takes 25 wood.
        /// </summary>
        void Timer()
        {
            if(time >= 2)
            {
                time--;
                txtTimer.text = time.ToString();
                              
            }
            else
            {

                CancelInvoke("Timer");
                placingCastleObject.SetActive(false);
                castle.SetActive(true);
                panelTutorial.SetActive(true);
                panelTutorial.GetComponent<Tutorial>().ShowDailogue(4);
                // `HideAll` runs right after dialogue 4 is requested, on the same `Tutorial`
                // component.
                panelTutorial.GetComponent<Tutorial>().HideAll();
                castleSaveValue++;
                SaveGame.Save<int>("CastleValue", castleSaveValue);
                // The wood was checked only when building started, so the check and the deduction
                // are far apart in time.
                Preferences.Instance.Wood = Preferences.Instance.Wood - 25;
                castleWinddow.transform.GetChild(1).gameObject.SetActive(false);
                
            }
           
        }

        // Demo case for Finish call
        public void ShowFinishWindo()
        {
            // Opens the finish panel and pauses the countdown. Because `time` keeps its value,
            // `CancelFinishWindwo` or a failed video resumes from the same second.
            castleWinddow.SetActive(true);
            castleWinddow.transform.GetChild(1).gameObject.SetActive(true);

            CancelInvoke("Timer");
        }
        public void CancelFinishWindwo()
        {
            // Shows again the Finish object that the tap hid, then restarts the ticks at once.
            finish3D.SetActive(true);
            castleWinddow.SetActive(false);
            castleWinddow.transform.GetChild(1).gameObject.SetActive(false);
            InvokeRepeating("Timer", 0, 1);
        }
        public void WatchVedioAndFinish()
        {
            // When a reward is available, the build completes immediately, as on `Timer`'s last
            // tick, but no wood is taken. Otherwise the finish panel closes and the countdown
            // resumes.
            if(ZalrefenSdk.Instance.isRewAvailable())
            {
                placingCastleObject.SetActive(false);
                castle.SetActive(true);
                castleSaveValue++;
                SaveGame.Save<int>("CastleValue", castleSaveValue);
                panelTutorial.SetActive(true);
                panelTutorial.GetComponent<Tutorial>().ShowDailogue(4);
                castleWinddow.SetActive(false);
                ZalrefenSdk.Instance.showRewPriority();
            }
            else
            {
                castleWinddow.transform.GetChild(1).gameObject.SetActive(false);
                InvokeRepeating("Timer", 0, 1);
               
            }
            

        }

        /// <summary>
        /// The store is shown by enabling its `Canvas` rather than by `SetActive`, so its
        /// GameObject stays active either way.
        /// </summary>
        public void ShowStore()
        {
            HideCastleWindwo();
            panelStore.GetComponent<Canvas>().enabled = true;
        }

        /// <summary>
        /// Closing the store reopens the castle window on the build panel.
        /// </summary>
        public void CloseStore()
        {
            ShowCastleWindwo();
            panelStore.GetComponent<Canvas>().enabled = false;
        }

        /// <summary>
        /// `gemCount` selects the pack: 100 buys 25 tokens, 500 buys 125 and 1000 buys 250, each at
        /// 4 gems per token. Any other amount that the player can afford changes nothing but still
        /// refreshes the windows.
        /// </summary>
        public void BuyTokkenPack1(int gemCount)
        {
            if(Preferences.Instance.Gem >= gemCount)
            {
                switch (gemCount)
                {
                    case 100:
                        Preferences.Instance.Gem = Preferences.Instance.Gem - 100;
                        Preferences.Instance.EggTokens = Preferences.Instance.EggTokens + 25;
                        startScreens.ShowWarnGamePurchaseWindwo();
                        fabricCaller.PurchasingWithGems("Egg Token Samll Pack",100,25);
                        break;
                    case 500:
                        Preferences.Instance.Gem = Preferences.Instance.Gem - 500;
                        Preferences.Instance.EggTokens = Preferences.Instance.EggTokens + 125;
                        startScreens.ShowWarnGamePurchaseWindwo();
                        fabricCaller.PurchasingWithGems("Egg Token Medium Pack", 500, 125);
                        break;
                    case 1000:
                        Preferences.Instance.Gem = Preferences.Instance.Gem - 1000;
                        Preferences.Instance.EggTokens = Preferences.Instance.EggTokens + 250;
                        startScreens.ShowWarnGamePurchaseWindwo();
                        fabricCaller.PurchasingWithGems("Egg Token Large Pack", 1000, 250);
                        break;
                    default:
                        break;
                }
                // Turning the window off and on again makes Unity run its `OnDisable` and
                // `OnEnable` handlers again.
                buyEggTokenWindwo.SetActive(false);
                buyEggTokenWindwo.SetActive(true);
                // If egg window is open
                if (panelEggWindows.activeInHierarchy)
                {
                    panelEggWindows.SetActive(false);
                    panelEggWindows.SetActive(true);
                    score.UpdateAchiements();
                }
            }
            else
            {
                startScreens.ShowWarnToPurchaseWindow();
            }
        }
    }

}
