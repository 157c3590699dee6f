using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchHidesTheMenuAndLoadsTheDemoAfterFiveSeconds()
    {
        Start();
        Assert.False(Obj("MainMenu").activeSelf);
        Assert.True(Obj("simpleBg").activeSelf);
        Assert.DoesNotContain("Loaded scene Demo", Run("wait 4.8"));
        var output = Run("wait 0.3");
        Assert.Contains("Loaded scene Demo", output);
        NoErrors(output);
    }
}
