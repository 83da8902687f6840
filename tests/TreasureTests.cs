using System.Collections.Generic;
using System.Linq;
using Xunit;

// Treasures (TS_*): gained through ItemManager.AddTreasure, shown on the banner's TreasurePanel, acting through the
// listeners BattleSkill registers for them.
public class TreasureTests
{
    // Tip Jar (1034) pays 2 star coins whenever an event ends and Old Compass (607) gives every cannon 1 Power Added
    // when a battle starts, as their tips say; a cell blinks when its treasure acts.
    [Fact]
    public void TreasuresDoWhatTheirDescriptionsSay() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, new Pilot(10002, new List<int>(), 0));
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        Singleton<ItemManager>.Instance().AddTreasure(1034);
        Singleton<ItemManager>.Instance().AddTreasure(607);
        ItemTreasure tipJar = Singleton<ItemManager>.Instance().treasures[0];
        string tips = s.Do("wait 1", "click TreasureCell(Clone)/ItemImage[0]", "screen ItemTipsPanel(Clone)", "click TreasureCell(Clone)/ItemImage[1]", "screen ItemTipsPanel(Clone)");
        Assert.Contains("event ends, gain <color=#F4FF58>2</color> star coins", tips);
        Assert.Contains("all cannons gain <color=#F4FF58>1</color>", tips);

        EncounterEvent.Event(1541);
        s.Do("wait 1", "click Option0");
        Assert.Equal(12 + 6 + 2, process.starCoin);
        Assert.True(tipJar.treasureCell.blinkImage.color.a > 0);
        s.Do("wait 1");
        Assert.Equal(0, tipJar.treasureCell.blinkImage.color.a);

        Assert.Equal(new[] { 1, 0, 1 }, PowerAdded(s));
    });

    // Piggy Bank (1022) adds a coin to every gain until coins are spent: then it breaks, its listeners are removed, its
    // cell greys out, and it stays broken in the saved run.
    [Fact]
    public void ABrokenTreasureStopsActing() => Play.Starts(BreakPiggyBank, ContinueBroken);

    private static void BreakPiggyBank(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.StartRun(s, new Pilot(10002, new List<int>(), 0));
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        Singleton<ItemManager>.Instance().AddTreasure(1022);
        ItemTreasure piggy = Singleton<ItemManager>.Instance().treasures.Single();
        s.Do("wait 1");
        process.AddCoin(3);
        Assert.Equal(12 + 4, process.starCoin);

        process.CostCoin(6);
        process.AddCoin(3);
        Assert.Equal(16 - 6 + 3, process.starCoin);
        Assert.False(piggy.activeStatus);
        Assert.Null(piggy.skill);
        Assert.Equal(RareColor.grayWithAlpha, piggy.treasureCell.itemImage.color);
        Singleton<SaveManager>.Instance().Save();
    }

    private static void ContinueBroken(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.ContinueRun(s);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        ItemTreasure piggy = Singleton<ItemManager>.Instance().treasures.Single();
        process.AddCoin(3);
        Assert.Equal(13 + 3, process.starCoin);
        Assert.Null(piggy.skill);
        Assert.Equal(RareColor.grayWithAlpha, piggy.treasureCell.itemImage.color);
    }

    // A treasure's battle listeners are registered when a battle starts and removed when it ends: in the next battle
    // Old Compass gives its Power Added once again, not once more.
    [Fact]
    public void BattleListenersLastOneBattle() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, new Pilot(10002, new List<int>(), 0));
        Singleton<ItemManager>.Instance().AddTreasure(607);
        BattleManager battle = Play.EnterBattle(s);
        s.Do("key 1", "click ShipUnit/11001/Name/UnitCanvas/UnitButton[0]", "click EndTurnButton", "wait 0.5");
        // won whatever the draws: the enemy downed as a last hit downs it
        Play.WaitUntil(s, () => battle.turnStatus == TurnStatus.PlayerTurn || !battle.inBattle);
        if (battle.inBattle)
        {
            battle.ShipDownHandler(battle.enemyShip);
        }
        Play.WaitUntil(s, () => !battle.inBattle);
        s.Do("wait 5", "click CancelButton", "click Confirm", "wait 3", "click Continue", "click Confirm", "wait 12");
        Assert.Equal(new[] { 1, 0, 1 }, PowerAdded(s));
    });

    // Flank Speed (1027) gives the cannons 1 Power Added on the first move of each turn, not only of the battle.
    [Fact]
    public void FirstMoveOfEachTurnAddsPower() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, new Pilot(10002, new List<int>(), 0));
        Singleton<ItemManager>.Instance().AddTreasure(1027);
        BattleManager battle = Play.EnterBattle(s);
        ShipUnitController cannon = battle.playerShip.shipUnitControllers.First(unit => unit.unitData.id == 11001);
        int added = cannon.GetUnitPowerAddedTotal();
        s.Do("click MoveUp", "wait 1");
        Assert.Equal(added + 1, cannon.GetUnitPowerAddedTotal());

        s.Do("click EndTurnButton");
        Play.WaitUntil(s, () => battle.round == 2 && battle.turnStatus == TurnStatus.PlayerTurn);
        added = cannon.GetUnitPowerAddedTotal();
        s.Do("click MoveDown", "wait 1");
        Assert.Equal(added + 1, cannon.GetUnitPowerAddedTotal());
    });

    // A talent-bound treasure joins the run's treasure pool only when the pilot has its talent: Nimei's Adviser (50005)
    // brings 5018, not 6004 of Stone Heart.
    [Fact]
    public void TalentBoundTreasuresComeOnlyWithTheirTalent() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, new Pilot(10005, new List<int>(), 0), 1);
        List<int> pool = Singleton<WantedManager>.Instance().wantedProcess.treasurePool.Select(treasure => treasure.ID).ToList();
        Assert.Contains(5018, pool);
        Assert.DoesNotContain(6004, pool);
        Assert.Contains(1034, pool);
    });

    // Attacks the current target and waits for the first player turn; returns the Power Added of each player unit.
    private static int[] PowerAdded(Session s)
    {
        return Play.EnterBattle(s).playerShip.shipUnitControllers.Select(unit => unit.GetUnitPowerAddedTotal()).ToArray();
    }
}
