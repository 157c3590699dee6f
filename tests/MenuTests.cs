/*
 * Drives the main menu scene through text commands and checks what it shows, loads and stores.
 * Each test sets Preferences.Instance.Start before Start() to choose the launch path. It then
 * feeds Run strings such as click, type, toggle and wait, and reads back the text Run returns and
 * the activeSelf state of named objects. With Start left untouched the intro background shows.
 * With Start = 1 the menu shows. Finishing the story raises Start to 2, and after that Play skips
 * the name panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchHidesTheMenuAndLoadsTheDemoAfterFiveSeconds()
    {
        // Preferences are not touched here, so the launch takes the first-run path.
        Start();
        Assert.False(Obj("MainMenu").activeSelf);
        Assert.True(Obj("simpleBg").activeSelf);
        // Waits of 4.8 and then 0.3 seconds bracket the five-second delay: nothing has loaded at
        // 4.8 s, and Demo has loaded by 5.1 s.
        Assert.DoesNotContain("Loaded scene Demo", Run("wait 4.8"));
        var output = Run("wait 0.3");
        Assert.Contains("Loaded scene Demo", output);
        NoErrors(output);
    }

    [Fact]
    public void LaterLaunchShowsTheMenuAndStaysThere()
    {
        // Start = 1 marks a returning player, so the menu shows instead of the intro background.
        Preferences.Instance.Start = 1;
        Start();
        Assert.True(Obj("MainMenu").activeSelf);
        Assert.False(Obj("simpleBg").activeSelf);
        // Six seconds goes past the five-second mark of the first test, which shows that the timed
        // Demo load is skipped on this path.
        Assert.DoesNotContain("Loaded scene", Run("wait 6"));
    }

    [Fact]
    public void NameAndStoryLeadThroughLoadingToGamePlay()
    {
        Preferences.Instance.Start = 1;
        Start();
        // The 2.1 s wait lets the name panel settle; nameBody is then expected at x = 0 to two
        // decimals.
        var output = Run("click MainMenuUI btn_Play", "wait 2.1");
        Assert.True(Obj("panelName").activeSelf);
        Assert.Equal(0, Obj("nameBody").transform.localPosition.x, 2);
        // Done with an empty name must show the warning and leave UserName empty instead of moving
        // on.
        output += Run("click MainMenuUI Done");
        Assert.Equal("Please enter your name", Obj("warTex").GetComponent<Text>().text);
        Assert.Equal("", Preferences.Instance.UserName);

        // Switching the male toggle off is what gives Gender "Female" below. The name keeps its
        // inner space.
        output += Run("type userName Ann Lee", "toggle male off", "click MainMenuUI Done", "wait 1.1");
        Assert.Equal("Ann Lee", Preferences.Instance.UserName);
        Assert.Equal("Female", Preferences.Instance.Gender);
        Assert.Equal("Hi Ann Lee Please read the story", Obj("playerName").GetComponent<Text>().text);
        Assert.False(Obj("panelName").activeSelf);
        Assert.True(Obj("story0").activeSelf && Obj("txtTapToSkip").activeSelf);
        // Each NextStory i, followed by 1.1 s, shows page i and hides page i-1, so pages 0 through
        // 4 are walked in order.
        for (int i = 1; i < 5; i++)
        {
            output += Run("click MainMenuUI NextStory " + i, "wait 1.1");
            Assert.True(Obj("story" + i).activeSelf);
            Assert.False(Obj("story" + (i - 1)).activeSelf);
        }
        // NextStory 5 is past the last page and ends the story. LoadingScene and then GamePlay
        // load back to back, which is checked with carriage returns stripped, and Start moves from
        // 1 to 2.
        output += Run("click MainMenuUI NextStory 5", "wait 0.1");
        Assert.Contains("Loaded scene LoadingScene\nLoaded scene GamePlay", output.Replace("\r", ""));
        Assert.Equal(2, Preferences.Instance.Start);
        NoErrors(output);
    }

    [Fact]
    public void PlayWithASavedNameGoesStraightOn()
    {
        // A saved name with Start = 2 sends Play straight into GamePlay, and Start stays at 2.
        Preferences.Instance.UserName = "Ann";
        Preferences.Instance.Start = 2;
        Start();
        Assert.Contains("Loaded scene GamePlay", Run("click MainMenuUI btn_Play", "wait 0.1"));
        Assert.Equal(2, Preferences.Instance.Start);
    }

    [Fact]
    public void StoryIsTypedPageByPage()
    {
        Preferences.Instance.Start = 1;
        Start();
        Run("click MainMenuUI btn_Play", "type userName Ann", "click MainMenuUI Done", "wait 0.3");
        var story = Obj("story").GetComponent<Text>();
        // After 0.3 s only a few characters are typed, so the text is shorter than ten and must be
        // a prefix of the first sentence.
        Assert.True(story.text.Length > 0 && story.text.Length < 10);
        Assert.StartsWith(story.text, "The kingdoms burned the dragons' nests.");
        // Three more seconds finish the first page and show the second, which replaces the first
        // instead of adding to it.
        Run("wait 3");
        Assert.Equal("Raise a new brood and take the skies back.", story.text);
    }

    [Fact]
    public void MenuExtras()
    {
        Preferences.Instance.Start = 1;
        Start();
        // The store is shown and hidden by enabling its Canvas, not by activating its object.
        var canvas = Obj("store").GetComponent<Canvas>();
        Run("click MainMenuUI ShowStore");
        Assert.True(canvas.enabled);
        Run("click MainMenuUI HideStore");
        Assert.False(canvas.enabled);

        // The click sound is read from the AudioSource on the MainMenuUI object.
        var click = Script<MainMenuUI>().GetComponent<AudioSource>();
        Assert.Contains("OpenURL: store://apps/rate-us", Run("click MainMenuUI btn_RateUs"));
        Assert.Equal("click", click.lastPlayed.name);
        Assert.Contains("OpenURL: store://apps/more-fun", Run("click MainMenuUI btn_More_Fun"));
        Run("click MainMenuUI btn_Exit");
        Assert.True(Obj("exit_Panel").activeSelf);
        // Choosing No reloads the MainMenu scene, and the exit panel is hidden afterwards.
        Assert.Contains("Loaded scene MainMenu", Run("click MainMenuUI btn_Exit_No", "wait 0.1"));
        Assert.False(Obj("exit_Panel").activeSelf);
        Run("click MainMenuUI btn_Exit");
        // Yes quits, which shows in the output and sets game.Ended.
        Assert.Contains("the game quit", Run("click MainMenuUI btn_Exit_Yes"));
        Assert.True(game.Ended);
    }

    [Fact]
    public void MenuSceneryMoves()
    {
        Preferences.Instance.Start = 1;
        Start();
        var cam = Obj("menuCamera").transform;
        var dragon = Obj("liveDragon0").transform;
        var text = Obj("txtTapToSkip").GetComponent<Text>();
        var offsets = Obj("MoveOfset").GetComponent<Renderer>().material.offsets;
        // Baselines are taken at 0.25 s. The tap-to-skip label then dims over the next 0.2 s and
        // is brighter again by 0.95 s.
        Run("wait 0.25");
        var (alpha, offset, camera, swing) = (text.color.a, offsets["_MainTex"].x, cam.position, dragon.localPosition.x);
        Run("wait 0.2");
        Assert.True(text.color.a < alpha);
        Run("wait 0.5");
        Assert.True(text.color.a > alpha);
        // 0.7 s after the baseline the texture offset has moved 0.35, which is 0.5 units per
        // second.
        Assert.Equal(offset + 0.35f, offsets["_MainTex"].x, 2);
        Assert.True(cam.position.x < camera.x && dragon.localPosition.x < swing);
        // The camera pans back and forth. At about 10 s it is near x = 15, after 11 more seconds
        // it is near 0, and after 10 more it is near 15 again.
        Run("wait 9.1");
        Assert.InRange(cam.position.x, 14, 16);
        Run("wait 11");
        Assert.InRange(cam.position.x, 0, 1);
        Run("wait 10");
        Assert.InRange(cam.position.x, 14, 16);
    }
}
