/*
 * Runs the player showroom. ShowPlayers swaps the outside view for the interior, hides the start
 * screen and the house collider, and starts a back-and-forth turntable; HidePlayers undoes each
 * step and kills the tween. Next and Preious step a shared index through 0..4 and show only the
 * matching player and spec panel.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerHouse : MonoBehaviour {

    public GameObject rotateObject;
    public GameObject internalObjects;
    public GameObject externalCamera;
    public GameObject environment;
    public GameObject playerHouseWindwo;
    public GameObject[] players;
    public GameObject[] playerSpecs;
    /// <summary>
    /// Starts at 0; the shown code changes it only one step at a time within 0..4.
    /// </summary>
    int count;


    public void Next()
    {
        // At the end of the range nothing changes, but the click sound still plays. playerSpecs
        // must be at least as long as players, and with fewer than five players a step can leave
        // all of them hidden.
        if (count < 4)
        {
            count++;
            for (int i = 0; i < players.Length; i++)
            {
                if (i == count)
                {
                    players[i].SetActive(true);
                    playerSpecs[i].SetActive(true);
                }
                else
                {
                    players[i].SetActive(false);
                    playerSpecs[i].SetActive(false);
                }
            }
        }
        FindObjectOfType<SoundManagement>().PlaySound(4);
    }

    public void Preious()
    {
        if (count > 0)
        {
            count--;
            for (int i = 0; i < players.Length; i++)
            {
                if (i == count)
                {
                    players[i].SetActive(true);
                    playerSpecs[i].SetActive(true);
                }
                else
                {
                    players[i].SetActive(false);
                    playerSpecs[i].SetActive(false);
                }
            }
        }
        FindObjectOfType<SoundManagement>().PlaySound(4);
    }


    public void ShowPlayers()
    {
        internalObjects.SetActive(true);
        externalCamera.SetActive(false);
        // Each call starts a new endless rotation chain, and HidePlayers stops it.
        StartRotate();
        FindObjectOfType<StartScreens>().startScreen.SetActive(false);
        playerHouseWindwo.SetActive(true);
        environment.SetActive(false);
        gameObject.GetComponent<BoxCollider>().enabled = false;
        FindObjectOfType<SoundManagement>().PlaySound(4);
    }

    public void HidePlayers()
    {
        internalObjects.SetActive(false);
        externalCamera.SetActive(true);
        FindObjectOfType<StartScreens>().startScreen.SetActive(true);
        playerHouseWindwo.SetActive(false);
        environment.SetActive(true);
        gameObject.GetComponent<BoxCollider>().enabled = true;
        rotateObject.transform.DOKill();
    }

    void ShowInternal()
    {
        internalObjects.SetActive(true);
        externalCamera.SetActive(false);
    }

    void HideInternal()
    {
        internalObjects.SetActive(false);
        externalCamera.SetActive(true);
    }

    void StartRotate()
    {
        // Turns to y 130 over 30 s, then to y 33 over 30 s, and repeats by calling itself from the
        // second callback.
        rotateObject.transform.DORotate(new Vector3(0f, 130f, 0f), 30,RotateMode.Fast).OnComplete(()=> {
            rotateObject.transform.DORotate(new Vector3(0f, 33f, 0f), 30, RotateMode.Fast).OnComplete(() => {
                StartRotate();
            }); ; ;
        });

    }

}
