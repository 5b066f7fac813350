using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void Boots_and_restarts()
    {
        NewGame();
        Run("60 Move=1,0");
        Assert.True(Scenes.Player.transform.position.x > 100);
        Restart();
    }
}
