/*
 * Checks game rules directly through GlobalManager and LevelManager: best-score saving and the
 * unlock level it yields, out-of-range character choices and the spawn-rate floor.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the game's features rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void BestScoreSavedOnlyWhenBeatenAndUnlockLevelComesFromIt()
    {
        Boot();
        GlobalManager game = GlobalManager.instance;
        // Each pair is a score and the unlock level it must save: 9 gives 1, 10 gives 2, 25 gives
        // 3, 30 gives 4.
        foreach (int[] scoreLevel in new[] { new[] { 9, 1 }, new[] { 10, 2 }, new[] { 25, 3 }, new[] { 30, 4 } })
        {
            game.actualScore = scoreLevel[0];
            game.SaveData("BestScore");
            Assert.Equal(scoreLevel[0], ES2.Load<int>("BestScore"));
            Assert.Equal(scoreLevel[1], ES2.Load<int>("UnlockCharLevel"));
        }
        // An equal score is not saved and logs "Sauvegarde non"; a lower one leaves 30 in place.
        game.actualScore = 30;
        game.SaveData("BestScore");
        Assert.Contains("Sauvegarde non", Log);
        game.actualScore = 5;
        game.SaveData("BestScore");
        Assert.Equal(30, ES2.Load<int>("BestScore"));
        Assert.Equal(30, game.BestScore);
    }

    [Fact]
    public void OutOfRangeChoiceKeepsCharacterButHidesShop()
    {
        Boot();
        GameObject before = Level._Player;
        // Choice 9 is out of range: the character and the saved choice 0 stay, but the shop still
        // closes.
        Do("click Bt_Shop", "send GlobalManager ChoosePlayer 9");
        Assert.Same(before, Level._Player);
        Assert.Equal(0, ES2.Load<int>("PlayerChoice"));
        Assert.False(Find<Camera>("ShopCamera").enabled);
    }

    [Fact]
    public void EachSpeedUpTakesTheStepOffDownToTheFloor()
    {
        Boot();
        Level.Started = true;
        Do("send LevelManager SpeedUp");
        Assert.Equal(0.9f, Level.SpawnRateDecrease, 3);
        // Seven more calls end at 0.4 and go no lower, so 0.4 is the floor.
        for (int i = 0; i < 7; i++) Do("send LevelManager SpeedUp");
        Assert.Equal(0.4f, Level.SpawnRateDecrease, 3);
    }
}
