/*
 * Checks GamePlayManager's bet-sheet arithmetic on a bare manager component. Each test resets the
 * Engine, builds a manager with a given balance, and passes it plain integer lists as sheets.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BetSheetRuleTests
{
    static GamePlayManager Manager(float balance)
    {
        Engine.Reset();
        var manager = new GameObject("Manager").AddComponent<GamePlayManager>();
        manager.current_balance = balance;
        return manager;
    }

    [Fact]
    public void GetBalanceTakesTheSheetFromTheCurrentBalance()
    {
        var manager = Manager(100);
        // Of 10 + 0 + 25 = 35 staked, 100 − 35 leaves 65; the first argument, 999, does not change
        // the result.
        Assert.Equal(65, manager.GetBalance(999, new List<int> { 10, 0, 25 }));
        Assert.Equal(35, manager.total_bet);
    }

    [Fact]
    public void DoubleAndRepeatOnlyWhatTheBalanceCovers()
    {
        var manager = Manager(50);
        var sheet = new List<int> { 10, 15 };
        manager.DoubleBet(sheet, 50);
        Assert.Equal(new List<int> { 20, 30 }, sheet);
        // Doubling 20 and 30 would need 100 against a balance of 50, so the sheet stays as it was.
        manager.DoubleBet(sheet, 50);
        Assert.Equal(new List<int> { 20, 30 }, sheet);

        var repeat = new List<int> { 0, 0 };
        // Here 30 + 21 = 51 is more than the balance of 50, so nothing is copied; 30 + 20 = 50
        // fits and is copied.
        manager.RepeatBet(new List<int> { 30, 21 }, repeat);
        Assert.Equal(new List<int> { 0, 0 }, repeat);
        manager.RepeatBet(new List<int> { 30, 20 }, repeat);
        Assert.Equal(new List<int> { 30, 20 }, repeat);
    }

    [Fact]
    public void ClearEmptiesTheSheetAndTheChipsAndListsGoOutAsTheServerReadsThem()
    {
        var manager = Manager(0);
        var sheet = new List<int> { 5, 7 };
        var chips = new[] { new WholeBet { slot_bet = { 5 } }, new WholeBet { slot_bet = { 2, 5 } } };
        manager.ClearBet(sheet, chips);
        Assert.Equal(new List<int> { 0, 0 }, sheet);
        Assert.Empty(chips[1].slot_bet);
        Assert.Equal("[1,0,20]", manager.ListToJson(new List<int> { 1, 0, 20 }));
        Assert.Equal("1,0,20", manager.ListToJson(new List<int> { 1, 0, 20 }, true));
    }
}
