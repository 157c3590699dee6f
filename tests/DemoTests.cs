/*
 * Plays the Demo scene, a guided training fight, through the host session. The first dragon holds
 * fire on two cannons, then the scene swaps to a second dragon with its own cannons, and the
 * complete window leads back to the main menu. The second test lets the cannons kill the dragon
 * and replays the scene.
 */
using com.ootii.Cameras;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DemoTests : GameTest
{
    [Fact]
    public void TrainingWithBothDragonsEndsInTheCompleteWindowAndBackToTheMenu()
    {
        var output = Start("Demo") + Run("wait 2.1");
        Assert.False(Obj("fadScreen").activeSelf);
        Assert.True(Obj("indicator1").activeSelf);
        // Each cannon's child 2 is its health bar; when the cannon falls, the bar is hidden and
        // its BoxCollider removed.
        Assert.True(Obj("firstCanon0").transform.GetChild(2).gameObject.activeSelf);
        var health = Obj("firstCanon0").transform.GetChild(2).GetChild(0).GetComponent<Image>();

        output += Run("hold firstCanon0 0.03");
        Assert.InRange(health.fillAmount, 0.1f, 0.9f);
        output += Run("hold firstCanon0 0.3");
        Assert.False(health.transform.parent.gameObject.activeSelf);
        Assert.Null(Obj("firstCanon0").GetComponent<BoxCollider>());
        // Downing firstCanon1 blacks the screen; 1.5 s later the second dragon, its cannons and
        // the camera anchor take over.
        output += Run("wait 5", "hold firstCanon1 0.3", "wait 0.1");
        Assert.True(Obj("blackScreen").activeSelf);
        output += Run("wait 1.5");
        Assert.True(Obj("secondDragon").activeSelf);
        Assert.False(Obj("firstDragon").activeSelf);
        Assert.Same(Obj("secondDragon").transform, Script<CameraController>().Anchor);
        Assert.True(Obj("secondCanons").activeSelf && !Obj("firstCanons").activeSelf);
        Assert.True(Obj("indicator2").activeSelf);

        // Two taps per cannon bring the second pair down; the complete window opens between 3 s
        // and 6 s after the last tap.
        output += Run("tap secondCanon0", "wait 1.5", "tap secondCanon0", "wait 1.5", "tap secondCanon1", "wait 1.5", "tap secondCanon1", "wait 3");
        Assert.False(Obj("completeWindwo").activeSelf);
        output += Run("wait 3");
        Assert.True(Obj("completeWindwo").activeSelf);
        output += Run("click Demo GoToMainMenu", "wait 0.1");
        Assert.Contains("Loaded scene MainMenu", output);
        Assert.Equal(1, Preferences.Instance.Start);
        Assert.True(Obj("MainMenu").activeSelf);
        NoErrors(output);
    }

    [Fact]
    public void CannonFireKillsTheDragonAndReplayReloadsTheDemo()
    {
        // Left alone, the cannons take the health bar to zero between 12 s and 22 s, and the
        // failed window opens within 1.9 s of that.
        var output = Start("Demo") + Run("wait 12");
        var health = Obj("healthImage").GetComponent<Image>();
        Assert.InRange(health.fillAmount, 0.1f, 0.95f);
        output += Run("wait 10");
        Assert.Equal(0, health.fillAmount);
        output += Run("wait 1.9");
        Assert.True(Obj("failedWindwo").activeSelf);
        output += Run("click Demo Replay", "wait 0.1");
        Assert.Contains("Loaded scene Demo", output);
        Assert.False(Obj("failedWindwo").activeSelf);
        NoErrors(output);
    }
}
