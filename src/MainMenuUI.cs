/*
 * Drives the main menu and the first-run flow. Preferences.Start picks the path: at 0 the menu
 * stays hidden and the Demo scene loads after five seconds, while at 1 the menu shows. btn_Play
 * sends a player without a saved name to the name panel. Otherwise it sends Start 1 to the story
 * and anything else straight to LoadingScene. Done saves name and gender and opens the story.
 * NextStory steps through the pages and, past the last one, loads LoadingScene and increments
 * Start. Endless DOTween loops blink the skip text and move the dragons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Fabric.Answers;

public class MainMenuUI : MonoBehaviour
{
	public AudioClip BtnClickClip; 
	private AudioSource srcBtnClick;
	public GameObject MainMenu,simpleBg;
	public GameObject exit_Panel;
	public GameObject panelName,panelStory;
	public GameObject[] storyImages;
    public InputField userName;
    public Text playerName,warTex;
    public Toggle male, female;
    public GameObject getmStore;

    private int count = 0;
    private GameObject nameBody;
    public GameObject[] liveDragon;
    public Text dragonName;
    private string[]playerNames ={"Anthro","DRAKE","Serpent","Spyro","Uroboros"};
	public Text txtTapToSkip;

    private void Start()
    {
        // The click AudioSource exists only after Start runs, so PlaySound before then has no
        // source.
        srcBtnClick = gameObject.AddComponent<AudioSource>();
        AudioListener.pause = false;
        Time.timeScale = 1;
        // The first child of the name panel is the part btn_Play slides in.
        nameBody = panelName.transform.GetChild(0).gameObject;

        dragonName.text = Preferences.Instance.UserName;

        // Values other than 0 or 1, such as 2 after a second finished story, change neither object
        // and leave the scene's own setup.
        if (Preferences.Instance.Start == 0)
        {
            MainMenu.SetActive(false);
            simpleBg.SetActive(true);
            Invoke("StartWithDemo", 5f);
        }
        else if (Preferences.Instance.Start == 1)
        {
            MainMenu.SetActive(true);
            simpleBg.SetActive(false);
        }

        AnimatLiveDragon();
		BlinkTapToSkipText ();

        Answers.LogLevelStart("Start Menu");
    }

	void BlinkTapToSkipText()
	{
		// One cycle fades to transparent in 0.5 seconds and back to white in 0.5 seconds, then
		// calls itself, so the blink never stops.
		txtTapToSkip.DOColor (new Color(0,0,0,0), 0.5f).OnComplete (() => {
			txtTapToSkip.DOColor (Color.white, 0.5f).OnComplete (() => {
				BlinkTapToSkipText ();
			});
		});
	}

    void AnimatLiveDragon()
    {
        foreach(GameObject go in liveDragon)
        {
            AnimatDragon(go);
        }
     
    }

    void AnimatDragon(GameObject go)
    {
        // Each dragon moves between local x -180 and -376, twenty seconds each way, looping
        // forever.
        go.transform.DOLocalMoveX(-180, 20).OnComplete(() =>
        {
            go.transform.DOLocalMoveX(-376, 20).OnComplete(() =>
            {
                AnimatDragon(go);
            });
        });
    }

    public void StartWithDemo()
    {
        SceneManager.LoadScene("Demo");
        Answers.LogLevelEnd("End Main Menu");
    }	

    public void Done()
    {
        // Only an empty field is refused; a name of spaces is accepted.
        if(userName.text == string.Empty)
        {
            warTex.gameObject.SetActive(true);
            warTex.text = "Please enter your name";
        } 
        else
        {
            // Only the male toggle is read, so any other state saves Female.
            if (male.isOn)
            {
                Preferences.Instance.Gender = "Male";
            }
            else
                Preferences.Instance.Gender = "Female";
            
            Preferences.Instance.UserName = userName.text;
            playerName.text = "Hi " + Preferences.Instance.UserName + " Please read the story";
            panelName.SetActive(false);
            panelStory.SetActive(true);
            NextStory(0);
        }
    }

    public void NextStory(int no)
    {
        // Pages 0 to 4 each show one story image sliding to x 0 over one second. The others are
        // hidden and moved to -2757. The skip text shows only after the slide ends. If storyImages
        // has fewer than five entries, some indexes show nothing. Values above 5 do nothing.
        if (no < 5)
        {
			txtTapToSkip.gameObject.SetActive (false);
            for (int i = 0; i < storyImages.Length; i++)
            {
                if (i == no)
                {
                    storyImages[i].SetActive(true);
                    storyImages[i].transform.DOLocalMoveX(0, 1).OnComplete (()=>{
						txtTapToSkip.gameObject.SetActive (true);
					});
                }
                else
                {
                    storyImages[i].SetActive(false);
                    storyImages[i].transform.DOLocalMoveX(-2757, 1); 
                }
            }
        }
        else if(no == 5)
        {
            SceneManager.LoadScene("LoadingScene");
            // LoadScene finishes on the next frame, so this increment and the log still run. A
            // finished story raises Start from 1 to 2, after which btn_Play goes straight to
            // LoadingScene.
            Preferences.Instance.Start++;
            Answers.LogLevelEnd("End Main Menu");
        }
       
    }

    void HideWarnText()
    {
        warTex.gameObject.SetActive(false);
    }

    public void btn_Play()
	{
		PlaySound ();
        if (Preferences.Instance.UserName == string.Empty)
        {
            panelName.SetActive(true);
            // SetUpdate(true) lets this slide run even when Time.timeScale is 0.
            nameBody.transform.DOLocalMoveX(0, 2).SetEase(Ease.OutBounce).SetUpdate(true);
        }
        else if(Preferences.Instance.Start == 1)
        {
            playerName.text = "Hi " + Preferences.Instance.UserName + " Please read the story";
            panelName.SetActive(false);
            panelStory.SetActive(true);
            NextStory(0);
        }
        else
            SceneManager.LoadScene("LoadingScene");
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("LoadingScene");
    }

	public void btn_RemoveAds()
	{
		PlaySound ();
	}

	public void btn_More_Fun()
	{
		PlaySound ();
		Application.OpenURL(ZalrefenSdk.Instance.MoreFunURL () );
	}

	public void btn_RateUs()
	{
		PlaySound ();
		Application.OpenURL (ZalrefenSdk.Instance.RateUsURL());

	}

	public void btn_Exit()
	{
        PlaySound();

        exit_Panel.SetActive (true);
    }

    public void ShowMainMenu()
    {
        PlaySound();
        SceneManager.LoadScene("MainMenu");
    }

    public void ShowStore()
    {
        // Only the Canvas is toggled, so the store object stays active and its scripts keep
        // running while hidden.
        getmStore.GetComponent<Canvas>().enabled = true;
    }

    public void HideStore ()
    {
        getmStore.GetComponent<Canvas>().enabled = false;
    }

	public void btn_Exit_Yes()
	{
        PlaySound();

        Application.Quit();
	}

	public void btn_Exit_No()
	{
        PlaySound();

        // Reloading MainMenu closes the exit panel and runs Start again.
        SceneManager.LoadScene ("MainMenu");
	}

	public void PlaySound()
	{
		srcBtnClick.clip = BtnClickClip; 
		srcBtnClick.Play();
	}
}
