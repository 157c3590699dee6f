/*
 * Sets the visibility of child objects on the dragon buttons from two saved counters, UnlockPlayer
 * and OwnedPlayer, and refreshes them on Start and on every enable. It also lets the player buy
 * the next dragon with gems, then refreshes the buttons, updates achievements and reports the
 * purchase.
 */
using UnityEngine;

public class NewDragonsWind : MonoBehaviour
{
    public GameObject[] dragonsButton;
    public GameObject[] lockegButtons;

    public FabricAnalyticsCaller fabricCaller;

    public GameObject store;

    string[] names = new string[] { "Anthro", "DRAKE", "Serpent", "Spyro", "Uroboros" };

    void Start()
    {
        ProcessNow();
    }

    void OnEnable()
    {
        ProcessNow();
    }

    private void ProcessNow()
    {
        for (int i = 0; i < dragonsButton.Length; i++)
        {
            // The test "X > i - 1" means X >= i. With both counters at 2, buttons 0 to 2 hide
            // children 1 and 2.
            if (Preferences.Instance.UnlockPlayer > i - 1 && Preferences.Instance.OwnedPlayer > i - 1)
            {
                dragonsButton[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);
                dragonsButton[i].gameObject.transform.GetChild(2).gameObject.SetActive(false);
            }
            else if (Preferences.Instance.UnlockPlayer > i - 1 || Preferences.Instance.OwnedPlayer > i - 1)
            {
                // Reached by UnlockPlayer alone hides both children. Reached by OwnedPlayer alone
                // shows child 1.
                if (Preferences.Instance.UnlockPlayer > i - 1)
                {
                    dragonsButton[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    dragonsButton[i].gameObject.transform.GetChild(2).gameObject.SetActive(false);
                }
                else
                {
                    dragonsButton[i].gameObject.transform.GetChild(1).gameObject.SetActive(true);
                    dragonsButton[i].gameObject.transform.GetChild(2).gameObject.SetActive(false);
                }
            }
            else
            {
                // Neither counter reaches this index, so child 2 is shown.
                dragonsButton[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);
                dragonsButton[i].gameObject.transform.GetChild(2).gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < lockegButtons.Length; i++)
        {
            // Child 0 appears only on the button at index OwnedPlayer, and only while both
            // counters are equal.
            if (Preferences.Instance.OwnedPlayer == Preferences.Instance.UnlockPlayer && i == Preferences.Instance.OwnedPlayer)
            {
                lockegButtons[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                lockegButtons[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void OwnedPlayerWithGems(int gemCount)
    {
        if (Preferences.Instance.Gem >= gemCount)
        {
            Preferences.Instance.Gem -= gemCount;
            Preferences.Instance.OwnedPlayer++;
            ProcessNow();
            // Turning the object off and on again fires OnEnable, which calls ProcessNow a second
            // time.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            FindObjectOfType<ScoreManagement>().UpdateAchiements();

            // The name is taken at the incremented count, so going from 0 to 1 reports names[1].
            fabricCaller.OwningPlayer(names[Preferences.Instance.OwnedPlayer], gemCount);
        }
        else
        {
            FindObjectOfType<StartScreens>().ShowWarnToPurchaseWindow();
        }
    }
}
