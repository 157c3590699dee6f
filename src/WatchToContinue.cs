/*
 * Runs the offer to continue after a loss. ActiveWatchWindow shows the offer window after a 1.5
 * second delay. Declining, or having no rewarded ad available, ends the game through GameManager.
 * ContinueGame replaces the selected player and its controls with spare copies placed at the
 * transform recorded by GetPosition, so GetPosition must be called first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MalbersAnimations;
using com.ootii.Cameras;

public class WatchToContinue : MonoBehaviour
{
    public GameObject[] sparePlayers, destroyPlayers, spareControls, destroyControls;
    public GameObject replacingWindwo;
    public GameManager GM;
    Transform playerPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       

    }

    public void GetPosition(Transform newPos)
    {
        playerPosition = newPos.transform;
    }
    public IEnumerator ActiveWatchWindow()
    {
        print("Calling");
        yield return new WaitForSeconds(1.5f);
        replacingWindwo.SetActive(true);
    }

    public void CancelVedio()
    {
        GM.GameOver();
    }

    public void WatchAd()
    {
        if (ZalrefenSdk.Instance.isRewAvailable())
        {
            ZalrefenSdk.Instance.showRewPriority();
            ZalrefenSdk.Instance.over = true;
        }
        else
        {
            GM.GameOver();
        }
    }

    public void ContinueGame()
    {
        replacingWindwo.SetActive(false);
        // All four arrays are indexed by the selected player, so each needs an entry at that
        // index.
        sparePlayers[Preferences.Instance.Player].SetActive(true);
        sparePlayers[Preferences.Instance.Player].GetComponent<MalbersInput>().alwaysForward = true;
        spareControls[Preferences.Instance.Player].SetActive(true);
        Destroy(destroyControls[Preferences.Instance.Player]);
        // Only x and z come from the recorded transform, while the height is fixed at 143.
        sparePlayers[Preferences.Instance.Player].transform.position = new Vector3(playerPosition.position.x, 143, playerPosition.transform.position.z);
        sparePlayers[Preferences.Instance.Player].transform.rotation = playerPosition.transform.rotation;
        FindObjectOfType<CameraController>().Anchor = sparePlayers[Preferences.Instance.Player].transform;
        Destroy(destroyPlayers[Preferences.Instance.Player]);
      
    }
}
