/*
 * Tracks how much of a level's targets have been destroyed and drives a shield ability that
 * depends on cannons. InitializePercentages counts objects tagged Building, Cave and Canon once
 * and caches the shield fill image. CalculatePercentage runs per destruction: it updates the
 * percent label, shakes the camera and completes the level at 100%. While shield is true, Update
 * fills the button until it is ready. ActivateShield turns on the player's first child for ten
 * seconds and restarts charging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree.Examples;

public class TaskManagement:MonoBehaviour
{
    [Header("Over all destruction")]
    public GameManager GM;

    public Text percentText;

    public GameObject shakingCam;
    public ShakeObjects shakeObject;
    Player player;
    int totalEnemies;
    int buildingCoun;
    int caveCount;
    int canonCount;
    int currCount;
    float percentage;

    [Header("For Shield Activation")]
    public Button btnShield;
    float shielValue;
    Image fillShield;
    
    /// <summary>
    /// Starts true, so charging begins on the first frame; InitializePercentages must have set
    /// fillShield before then.
    /// </summary>
    public bool shield = true;
   
    void Start()
    {
        
    }
    
    public void InitializePercentages()
    {    
        
        buildingCoun = GameObject.FindGameObjectsWithTag("Building").Length;
        caveCount = GameObject.FindGameObjectsWithTag("Cave").Length;
        canonCount = GameObject.FindGameObjectsWithTag("Canon").Length;

        totalEnemies = buildingCoun + caveCount + canonCount;

        // currCount is not reset here, so destructions counted earlier show in the opening
        // percentage.
        percentage = ((float)currCount / totalEnemies) * 100;
        percentText.text = percentage.ToString();

        fillShield = btnShield.gameObject.transform.GetChild(0).gameObject.GetComponent<Image>();
       
    }

    /// <summary>
    /// Example: with 8 targets, the third call gives 37.5, shown as 37%. The total stays as set at
    /// initialization; only the cannon count is refreshed, and the shield button hides once no
    /// Canon-tagged objects remain.
    /// </summary>
    public void CalculatePercentage()
    {
        currCount++;
        percentage = ((float)currCount / totalEnemies) * 100;
        percentText.text = ((int)percentage).ToString() + "%";
       if (percentage>=100)
        {
            GM.LevelComplete();
        }

        shakeObject.shakeGameObject(shakingCam, 0.5f, 0.1f, false);


        canonCount = GameObject.FindGameObjectsWithTag("Canon").Length;


        if (canonCount <= 0)
        {
            btnShield.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (shield)
        {
            // At 0.004 per frame the fill reaches 1 after 250 frames, so the charge time depends
            // on frame rate.
            shielValue += 0.004f;
            fillShield.fillAmount = shielValue;
            if (shielValue >= 1)
            {
                shield = false;
            
                btnShield.enabled = true;
                btnShield.gameObject.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void CalculateShieldProgress()
    {
       
        



        player = FindObjectOfType<Player>();

        // Charging restarts only from an empty bar, with at least two cannons in Preferences and a
        // player whose shield is set and whose level is 3 or more.
        if(shielValue==0&&(Preferences.Instance.Canon>=2)&&player.shield && player.level >= 3)
        {
            shield = true;
            btnShield.gameObject.SetActive(true);
        
        }


    }

    public void ActivateShield()
    {
        shielValue = 0;
        fillShield.fillAmount = shielValue;
        btnShield.gameObject.transform.GetChild(1).gameObject.SetActive(false);
        btnShield.enabled = false;
        GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(InActivateShield());
        btnShield.gameObject.SetActive(false);
    }
    IEnumerator InActivateShield()
    {
      
        // After 10 seconds charging starts again from 0, because ActivateShield reset shielValue,
        // unless no cannons are left.
        yield return new WaitForSeconds(10);
        btnShield.gameObject.SetActive(canonCount > 0);
        shield = canonCount > 0;
        GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).gameObject.SetActive(false);

    }
}
