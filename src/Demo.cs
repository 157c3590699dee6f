/*
 * Runs a two-phase training level. `Start` counts the Canon-tagged objects, unlocks the arrow
 * buttons after one second, logs the level start and fades in. Each destroyed cannon calls
 * `ReduceCount`. When the first count reaches zero, the screen blinks and `DoSecondTask` switches
 * to the second player and its cannons. When that count reaches zero, the complete window opens
 * after 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Fabric.Answers;

public class Demo : MonoBehaviour
{
    public GameObject completeWindwo;
    public GameObject failedWindwo;
    public com.ootii.Cameras.CameraController camerController;

    public GameObject firstPlayer;
    public GameObject secondPlayer;
    public GameObject firstPlayerCanons;
    public GameObject secondPlayerCanons;
    public GameObject blackScreen;
    public GameObject indicator1;
    public GameObject indicator2;
    public Image btnRight;
    public Image btnLeft;
    int enemyCount;
    bool finish;
    public SoundManagement sounds;
    public ShakeObjects shakeObject;
    public GameObject shakCam;
    public GameObject fadScreen;

    // Use this for initialization
    void Start()
    {
        // `FindGameObjectsWithTag` returns only active objects, so only cannons active at start
        // are counted.
        enemyCount = GameObject.FindGameObjectsWithTag("Canon").Length;
        Invoke("EnableRayCast", 1.0f);

        // log about this mission
        Answers.LogLevelStart("Demo Training started");

        StartFadScreen();
    }

    void StartFadScreen()
    {
        // Fades the overlay `Image`'s alpha to 0 over 2 s. It then hides the overlay and shows the
        // first indicator for 7 s.
        fadScreen.gameObject.GetComponent<Image>().DOFade(0, 2.0f).OnComplete(() => {

            fadScreen.SetActive(false);

             indicator1.SetActive(true);
            Invoke("HideIndicators", 7.0f);
        });
    }

    void EnableRayCast()
    {
        btnLeft.raycastTarget = true;
        btnRight.raycastTarget = true;
    }

    public void ReduceCount()
    {
        enemyCount--;
        // `finish` tells the phases apart: false ends phase one, and true, set in `DoSecondTask`,
        // ends the level.
        if(enemyCount <= 0)
        {
            if (finish)
            {
                Invoke("WaitInComplete", 3.0f);
            }
            else
            {
                BlinkScree();
                Invoke("DoSecondTask", 1.5f);
            }
           
        }
        // The camera shakes on every cannon kill, including the last.
        shakeObject.shakeGameObject(shakCam, 1.0f, 0.5f, false);

    }

    void DoSecondTask()
    {
        firstPlayer.SetActive(false);
        secondPlayer.SetActive(true);
        camerController.Anchor = secondPlayer.transform;
        firstPlayerCanons.SetActive(false);
        secondPlayerCanons.SetActive(true);
        // The recount happens after the first cannons are deactivated, so cannons still waiting in
        // their 3 s destroy delay are left out.
        enemyCount = GameObject.FindGameObjectsWithTag("Canon").Length;
        finish = true;
        indicator2.SetActive(true);
        Invoke("HideIndicators", 7.0f);
    }

    void WaitInComplete()
    {
        completeWindwo.SetActive(true);


    }

    public void GoToMainMenu()
    {
        Application.LoadLevel("MainMenu");
        Preferences.Instance.Start++; // It mean demo is playwed.

        // Event logging in fabric
        Answers.LogLevelEnd("Demo Training finished");
        
    }

    void HideIndicators()
    {
        indicator1.SetActive(false);
        indicator2.SetActive(false);
    }

    void BlinkScree()
    {
        blackScreen.SetActive(true);
        Invoke("HideBlinkScreen", 3.0f);

    }

    void HideBlinkScreen()
    {
        blackScreen.SetActive(false);
    }

    public void FailedDemo()
    {
        StartCoroutine(WaitToShwoWindow());
        
    }

    /// <summary>
    /// Waits 2 s before showing the failure window.
    /// </summary>
    IEnumerator WaitToShwoWindow()
    {
        yield return new WaitForSeconds(2);
        failedWindwo.SetActive(true);
    }

    public void Replay()
    {
        Application.LoadLevel("Demo");
    }
}
