/*
 * Places the chosen dragon at one of seven randomly picked spots and shows the matching kingdom.
 * Start draws the index once, and ActivatePlayerWithCamera moves the Preferences player there and
 * anchors the camera. StartLevelNOw then shows that kingdom with clouds everywhere else and starts
 * input, the gameplay panel and the tasks.
 */
using UnityEngine;
using com.ootii.Cameras;
using MalbersAnimations;
using UnityEngine.UI;

public class PlayersManagment : MonoBehaviour
{
    public GameManager GM;
    public GameObject[] players;
    public GameObject[] playerControls;
    public GameObject[] kingdoms;
    public GameObject[] clouds;
    public Transform[] spwanPositions;
    public CameraController cam;
    public GameObject playersPanel;
    public GameObject controls;
    public string[] playerNames = { "Anthro", "DRAKE", "Serpent", "Spyro", "Uroboros" };
    public Text playerName;
    public TaskManagement taskManager;
    int radomValue;

    // Use this for initialization
    void Start()
    {
        // Random.Range with ints excludes the top value, giving 0..6, so spwanPositions needs at
        // least seven entries; the same index chooses the kingdom.
        radomValue = Random.Range(0, 7);

    }
    public void ActivatePlayerWithCamera()
    {
        players[Preferences.Instance.Player].SetActive(true);
        playerControls[Preferences.Instance.Player].SetActive(true);
        players[Preferences.Instance.Player].transform.position = spwanPositions[radomValue].transform.position;
        players[Preferences.Instance.Player].transform.rotation = spwanPositions[radomValue].transform.rotation;
        cam.gameObject.SetActive(true);
        cam.Anchor = players[Preferences.Instance.Player].transform;
    }


    public void StartLevelNOw()
    {
        // clouds must be at least as long as kingdoms; with fewer than seven kingdoms, none may be
        // shown.
        for (int i = 0; i < kingdoms.Length; i++)
        {
            if (i == radomValue)
            {
                kingdoms[i].SetActive(true);
                clouds[i].SetActive(false);
            }
            else
            {
                kingdoms[i].SetActive(false);
                clouds[i].SetActive(true);
            }
        }
        players[Preferences.Instance.Player].GetComponent<MalbersInput>().Go();
        GM.pnGamePlay.SetActive(true);
        taskManager.InitializePercentages();
        taskManager.CalculateShieldProgress();


    }

    public void ChangePlayer(int playerNumber)
    {
        for (int i = 0; i < players.Length; i++)
        {
            // An out-of-range number hides every player and leaves Preferences.Instance.Player
            // unchanged.
            if (i == playerNumber)
            {
                players[i].SetActive(true);
                playerControls[i].SetActive(true);
                cam.Anchor = players[i].transform;
                Preferences.Instance.Player = i;
            }
            else
            {
                players[i].SetActive(false);
                playerControls[i].SetActive(false);
            }
        }
    }

    public void ShowPlayersPanel()
    {
        playersPanel.SetActive(true);
        controls.SetActive(false);
    }

    public void HidePlayersPanel()
    {
        playersPanel.SetActive(false);
        controls.SetActive(true);
    }
}
