using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void AiBikeFollowsItsPathToTheEndAndBrakes()
    {
        Play.Start(3);
        AI_Movement ai = Play.Get<AI_Movement>("AI_Bike_1");
        Host.Run(1);
        Assert.True(ai.currentIndex > 0);
        Host.Run(25);
        Assert.True(ai.completedRace);
    }
}
