/*
 * Runs the end of a fight scene and the rate-us prompt. GameOver and LevelComplete each set their
 * own flag on first call and return if the other flag is already set, so whichever runs first
 * decides the outcome. After a delay, a coroutine swaps the panels and logs to Answers. On a win
 * it also starts reward counters, each a chain of DOTween tweens on emptyGameObject that calls
 * itself again from OnComplete. Persistent values (level, player, food, tokens, rate count) live
 * in the Preferences singleton, whose setters save at once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using Fabric.Answers;
using System.Collections.Generic;
using BayatGames.SaveGameFree.Examples;

public class GameManager : MonoBehaviour
{
    public Animation fadAnimation;
    public GameObject pnLevelComplete, pnGamePlay, pnGameOver;
    public GameObject fadScreen;
    public GameObject startScreen;

    public SoundManagement sounds;
    public Sprite[] playerSprites;
    public Image playerFaileImage;
    public GameObject pnRateUs;
    public GameObject btnRetunHome;
    private GameObject instructionBox;
    public GameObject emptyGameObject;
    public GameObject cam1;
    private bool isCompleted;
    public bool isOver;
    [Header("Attack successfull")]
    public Image attackFillImag;
    public Text attackFillText;
    public Text txtFood;
    public Text txtWood;
    public Text txtGem;
    public int tokenAmount=20;
    public bool meate;
    public bool token;
    public int tokenReduceAmount;
    public int foodReduceAmount;
    public Text txtTokens;
    public GameObject tokenObjects;
    public GameObject[] playerImages;
    public ScoreManagement scorCounter;
    public GameObject[] eggTokkenPackages;

    private int attackfillCount = 0;
    private int foodCount = 0;
    private int woodCount = 0;
    private int gemCount = 0;
    private int tokenCount = 1;
    private float completTime = 0.05f;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

        

        // Time.timeScale is global and keeps its value across scene loads, so a scene left by
        // btn_pause would otherwise start frozen.
        AudioListener.pause = false;
        Time.timeScale = 1;

       
		print ("Rat us value: " + Preferences.Instance.Rate);
		print ("Mdulus value: "+Preferences.Instance.GameLevel % 5);
		print ("Fresh start: "+Preferences.Instance.FreshStart);


        // For example, GameLevel 10, FreshStart 5 and Rate 0 show the prompt three seconds in.
        // Invoke looks the method up by its name string, so renaming ShwoRatus breaks this without
        // a compile error.
        if (Preferences.Instance.GameLevel % 5 == 0 && Preferences.Instance.FreshStart >= 5 && Preferences.Instance.Rate == 0)
        {
            Invoke("ShwoRatus", 3f);
        }
    }
		

    void ShwoRatus()
    {
        pnRateUs.SetActive(true);
    }



    public void BlinkingScreen()
    {
        fadScreen.SetActive(true);
        fadAnimation.Play("FadInFadOut");
        // The scale tween also acts as the four-second timer for hiding the screen, and the
        // zero-duration DOScale then snaps the scale back to 1 for the next blink.
        fadScreen.transform.DOScale(2, 4).OnComplete(() =>
        {
            fadScreen.SetActive(false);
            fadScreen.transform.DOScale(1, 0);
        });
    }

    public void ClickRateUs()
    {
        Application.OpenURL(ZalrefenSdk.Instance.RateUsURL());
        // A nonzero Rate fails the Rate == 0 test in Start, so the prompt stops appearing.
        Preferences.Instance.Rate++;
        pnRateUs.SetActive(false);
		print ("Rate us rul");
    }

    public void CancelRatUs()
    {
        pnRateUs.SetActive(false);
    }

    public void btn_MainMenu()
    {
        // From the pause panel too: lateMenuGo waits on game time, which btn_pause stops.
        Time.timeScale = 1;
        StartCoroutine(lateMenuGo());
    }

    IEnumerator lateMenuGo()
    {
        yield return new  WaitForSeconds(0.5f);
        Application.LoadLevel("MainMenu");
    }

    public void btn_Replay()
    {
        Application.LoadLevel("GamePlay");
    }

    public void btn_pause()
    {
        // Once the level is complete, pausing is refused, so the scaled-time waits and counter
        // tweens of the win sequence are not frozen.
        if (isCompleted)
        {
            return;
        }
        Time.timeScale = 0;
        pnGamePlay.SetActive(false);
    }

    public void btn_resume()
    {
        Time.timeScale = 1;
        pnGamePlay.SetActive(true);
    }

    public void GameOver()
    {
        // Repeat calls return here, so the game-over coroutine starts at most once.
        if (!isOver)
        {
            isOver = true;
        }
        else
            return;

        Debug.Log("Game Over Fun");

        // A level already completed wins over a later failure. The isOver flag stays set, which
        // also blocks LevelComplete.
        if (isCompleted)
        {
            return;
        }
     
        StartCoroutine(waitGameOver());
    }

    public void LevelComplete()
    {
        if (!isCompleted)
        {
            isCompleted = true;
        }
        else
            return;
        Debug.Log("Level Complete Fun");
        if (isOver)
        {
            return;
        }
        // The token objects appear at once, three seconds before the level-complete panel does.
        if (token)
        {
            tokenObjects.SetActive(true);
        }
        StartCoroutine(waitlevelComplete());
    }

    IEnumerator waitlevelComplete()
    {
        // This uses scaled time, so a timeScale of 0 would stall it.
        yield return new WaitForSeconds(3f);
        Answers.LogLevelEnd("Fight Completed");

        pnGamePlay.SetActive(false);
        pnLevelComplete.SetActive(true);
        sounds.PlaySound(10);
        // After two more seconds, FinishPlayer hides the player object.
        Invoke("FinishPlayer", 2f);
        // The setter saves immediately, so the new level persists even if the scene is left during
        // the counters.
        Preferences.Instance.GameLevel++;

        // Only the image at the saved player index is shown. An index past the array end shows
        // none.
        for (int i = 0; i < playerImages.Length; i++)
        {
                if (i == Preferences.Instance.Player)
                {
                    playerImages[i].SetActive(true);
                }
                else
                {
                playerImages[i].SetActive(false);
                }
        }
        // This needs a PlayersManagment in the scene, and its playerNames array must cover the
        // saved player index.
        FindObjectOfType<PlayersManagment>().playerName.text = FindObjectOfType<PlayersManagment>().playerNames[Preferences.Instance.Player];

        // If no object is tagged Player, or it has no Player component, this line throws and the
        // steps below it are skipped.
        GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<Player>().PlayerLevelProgress();

        // The health counter always runs from 1 to 100, whatever the fight result.
        CountingHealth();
        if (scorCounter.temGemCount >= 1)
        {
            CountingGem();
        }

        // With meate set, the food counter targets 10 whatever the score gave.
        if (meate)
        {
            scorCounter.temFoodCount = 10;
        }
        else
            scorCounter.temFoodCount = scorCounter.temFoodCount;
        

        // Counters start at 0 and step before they check, so a target of 10 shows 1 through 10. A
        // target of 0 or less leaves the text untouched.
        if (scorCounter.temFoodCount >= 1)
        {
            CountingFood();
        }

        if (scorCounter.temWoodCount >= 1)
        {
            CountingWood();
        }

        if(token)
        {
            CountingTokens();
            foreach (var item in eggTokkenPackages)
            {
                item.GetComponent<GetEggTokkens>().Operate();
            }
        }

        // These reductions are saved at once. The tokens counted by CountingTokens are added only
        // when its chain finishes, so EggTokens briefly shows the lower value.
        FindObjectOfType<GameComplexity>().IncreaseComplexity();
        Preferences.Instance.EggTokens -= tokenReduceAmount;
        Preferences.Instance.Food -= foodReduceAmount;
    }

    /// <summary>
    /// Each step raises the percentage by one, for example 50 gives a fillAmount of 0.5. It then
    /// waits on a 0.01-second tween and calls itself from OnComplete until it reaches 100, which
    /// reveals the return-home button.
    /// </summary>
    void CountingHealth()
    {
         attackfillCount += 1;
         attackFillText.text = attackfillCount.ToString()+"%";
        attackFillImag.fillAmount = (float)attackfillCount / 100;
        // Scaling to 1 serves only as a delay. If the placeholder's scale is already 1, it stays
        // unchanged.
        emptyGameObject.transform.DOScale(1, 0.01f).OnComplete(() =>
        {
            if (attackfillCount < 100)
            {
                CountingHealth();
            }
            else
            {
                btnRetunHome.SetActive(true);
            }
        });
    }

    void CountingGem()
    {
        gemCount += 1;
        txtGem.text = gemCount.ToString();
        // At 0.05 seconds per step, a target of 10 takes about half a second.
        emptyGameObject.transform.DOScale(1, completTime).OnComplete(() =>
        {
            if (gemCount < scorCounter.temGemCount)
            {
                CountingGem();
            }
        });
    }

    void CountingWood()
    {
        woodCount += 1;
        txtWood.text = woodCount.ToString();
        emptyGameObject.transform.DOScale(1, completTime).OnComplete(() =>
        {
            if (woodCount < scorCounter.temWoodCount)
            {
                CountingWood();
            }
        });
    }

    void CountingFood()
    {
        foodCount += 1;
        txtFood.text = foodCount.ToString();
        emptyGameObject.transform.DOScale(1, completTime).OnComplete(() =>
        {
            if (foodCount < scorCounter.temFoodCount)
            {
                CountingFood();
            }
        });
    }

    /// <summary>
    /// tokenCount starts at 1 and steps before displaying, so the first number shown is 2.
    /// </summary>
    void CountingTokens()
    {
        tokenCount += 1;
        txtTokens.text = tokenCount.ToString();
        emptyGameObject.transform.DOScale(1, completTime).OnComplete(() =>
        {
            // With tokenAmount 20, the display runs 2 to 20 and then stops, because 20 <= 19
            // fails, and 20 is added to EggTokens. Any tokenAmount of 2 or less adds 2.
            if (tokenCount <= tokenAmount - 1)
            {
                CountingTokens();
            }
            else
            {
                // The count is added only when the chain ends, so leaving the scene before then
                // adds nothing.
                Preferences.Instance.EggTokens+= tokenCount;
            }
        });
    }

    void FinishPlayer()
    {
        // FindObjectOfType returns only active objects, so this throws if the player was already
        // hidden or is missing.
        FindObjectOfType<Player>().gameObject.SetActive(false);
    }

    IEnumerator waitGameOver()
    {
        yield return new WaitForSeconds(2);
        Answers.LogLevelEnd("Fail in fight");
        pnGameOver.SetActive(true);
        pnGamePlay.SetActive(false);
        // The saved player index must be within playerSprites.
        playerFaileImage.sprite = playerSprites[Preferences.Instance.Player];
        Invoke("FinishPlayer", 2f);
    }
}
