using Xunit;

public class GameUnitWrapperTests : Game
{
    [Fact]
    public void MoneyAndGemsAreReadBackAfterRestartAndOverspendingChangesNothing()
    {
        Launch();
        int startMoney = GameUnitWrapper.Instance.Money;
        GameUnitWrapper.Instance.AddMoney(500);
        GameUnitWrapper.Instance.AddGem(40);
        Assert.True(GameUnitWrapper.Instance.MinusGem(15));

        Launch();
        Assert.Equal(startMoney + 500, GameUnitWrapper.Instance.Money);
        Assert.Equal(25, GameUnitWrapper.Instance.Gem);
        Assert.False(GameUnitWrapper.Instance.MinusMoney(startMoney + 501));
        Assert.Equal(startMoney + 500, GameUnitWrapper.Instance.Money);
        Assert.True(GameUnitWrapper.Instance.MinusMoney(startMoney + 500));
        Assert.Equal(0, GameUnitWrapper.Instance.Money);
    }
}
