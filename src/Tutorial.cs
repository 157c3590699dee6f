/*
 * Controls the tutorial's hint objects and dialogue panels on one panel. ActiveNewObject shows
 * exactly one hint by index; step 3 ends the tutorial after five seconds and raises FreshStart to
 * 2. ShowDailogue slides one dialogue in or, for negative codes, hides them. Showing dialogue 9
 * blocks every later hint.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tutorial : MonoBehaviour
{

    public GameObject[] objects;
    public GameObject[] dailogues;
    bool doNotShow;
    void Start()
    {

    }
    public void ActiveNewObject(int no)
    {
        // Once dialogue 9 has been shown, hint requests are ignored for the rest of this instance.
        if (doNotShow)
        {
            return;
        }
        for (int a = 0; a < objects.Length; a++)
        {
            if(a==no)
            {
                objects[a].SetActive(true);
            }
            else
            {
                objects[a].SetActive(false);
            }          

        }
        if(no==3)
        {
            Invoke("FinishTutorial", 5f);
            // FreshStart values 0 and 1 both become 2; higher values are left unchanged.
            if (Preferences.Instance.FreshStart <= 1)
            {
                Preferences.Instance.FreshStart = 2;

            }

        }

    }
    public void HideAll()
    {
        foreach (GameObject go in objects)
        {
            go.SetActive(false);
        }
    }

    public void ShowDailogue(int no)
    {

        // -1 hides the dialogues, -2 also shows hint 0, and -3 also deactivates the whole panel.
        if (no == -1)
        {
            HideAllDailogues();
        }
        else if (no == -2)
        {
            ActiveNewObject(0);
            HideAllDailogues();
        }
        else if (no == -3)
        {
            HideAllDailogues();
            gameObject.SetActive(false);
        }
        else
        {

            for (int a = 0; a < dailogues.Length; a++)
            {

                if (a == no)
                {
                    dailogues[a].gameObject.SetActive(true);
                    dailogues[a].transform.DOLocalMoveX(0f, 0.5f);
                }
                else
                {
                    dailogues[a].gameObject.SetActive(false);
                    dailogues[a].transform.DOLocalMoveX(-2000f, 0);
                }
            }
            if (no == 9)
            {
                doNotShow = true;
            }
        }

    }


    public void HideAllDailogues()
    {

        foreach (GameObject go in dailogues)
        {
            // Each dialogue is deactivated in the completion callback of its zero-length move off
            // screen.
            go.transform.DOLocalMoveX(-2000f, 0).OnComplete(() =>
            {
                go.gameObject.SetActive(false);
            });
        }
    }
    void FinishTutorial()
    {
        gameObject.SetActive(false);
    }
}
