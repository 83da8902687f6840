using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A battle from the bounty board: the player's turn (powers dragged from the hand onto units, moves), the enemy's
// scripted turn, the result of each line, damage and break, the death check; a win leads to the rewards, a loss ends
// the run, and the banner's Re brings the battle back to its start.
public class BattleTests
{
    /// <summary>
    /// The button of a unit with id 11001; callers append "[0]" or "[1]" to pick the first or
    /// second such unit on the ship.
    /// </summary>
    private const string Cannon = "ShipUnit/11001/Name/UnitCanvas/UnitButton";

    // Powers onto both cannons of ship 7, a move up, then turns until the enemy ship is down: the bounty follows.
    [Fact]
    public void BattleIsWonAndTheBountyFollows() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        BattleManager battle = Play.EnterBattle(s);
        PowerManager powers = Singleton<PowerManager>.Instance();
        Assert.Contains("Round \"1\"", s.Do("screen BattlePanel(Clone)"));
        // A battle opens with four powers in hand; the drags below take it to 2.
        Assert.Equal(4, powers.GetHandPowersNum());

        s.Do(DragPower(0));
        s.Do(DragPower(1));
        // One drag loads exactly one slot, so each cannon now holds 1 and the hand has lost 2.
        Assert.Equal(new[] { 1, 1 }, Cannons(battle).Select(u => u.GetLoadedSlotNum()));
        Assert.Equal(2, powers.GetHandPowersNum());
        int moves = battle.playerShip.shipData.currentMove;
        s.Do("click MoveUp", "wait 1");
        // A move costs one point of currentMove, and MoveUp shifts the player grid offset by +1.
        Assert.Equal(moves - 1, battle.playerShip.shipData.currentMove);
        Assert.Equal(1, battle.battlePlayerGridOffest);

        // Capped at 8 turns so a battle that never ends fails the asserts below instead of
        // hanging; the loop stops once inBattle turns false.
        for (int turn = 0; turn < 8 && battle.inBattle; turn++)
        {
            // Fill the first cannon's empty slots before the second's, and only while powers
            // remain, so no drag lands on a full unit and gets refused.
            while (powers.GetHandPowersNum() > 0 && Cannons(battle).Any(u => u.GetEmptySlotNum() > 0))
            {
                s.Do(DragPower(Cannons(battle)[0].GetEmptySlotNum() > 0 ? 0 : 1));
            }
            s.Do("click EndTurnButton");
            // The enemy's turn runs in between; wait until either the battle is over or control is
            // back with the player.
            Play.WaitUntil(s, () => !battle.inBattle || battle.turnStatus == TurnStatus.PlayerTurn);
        }
        // Gives the win time to reach the bounty panel before the screen is read.
        s.Do("wait 2");

        Assert.Equal(WantedProcessStatus.Win, Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleOver);
        Assert.Contains("[BountyPanel]", s.Do("screen"));
        Assert.Equal(TurnStatus.BattleEnd, battle.turnStatus);
    });

    // With the hull at 2 (as an earlier fight may leave it) and no power loaded, the enemy wins: the run is over.
    [Fact]
    public void LostBattleEndsTheRun() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        ShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        // SetHP_Normal takes a change, not a value: with a hull of 10 it gets -8, which leaves 2.
        ship.SetHP_Normal(2 - ship.currentHP);
        BattleManager battle = Play.EnterBattle(s);
        // No power is ever loaded, so the player deals nothing; 10 turns is the cap, and the loop
        // stops on battleOver.
        for (int turn = 0; turn < 10 && !battle.battleOver; turn++)
        {
            s.Do("click EndTurnButton");
            Play.WaitUntil(s, () => battle.battleOver || battle.turnStatus == TurnStatus.PlayerTurn);
        }
        // The defeat tips are read after 0.5 s, while they are up; the further 4 s lets the run
        // reach ProcessOverPanel.
        string tips = s.Do("wait 0.5", "screen BattleTipsLose");
        s.Do("wait 4");

        Assert.Contains("Text \"Defeat\"", tips);
        Assert.Equal(WantedProcessStatus.Lose, Singleton<WantedManager>.Instance().wantedProcess.processStatus);
        Assert.Equal(WantedProcessStatus.Lose, Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleOver);
        Assert.Contains("[ProcessOverPanel]", s.Do("screen"));
    });

    // Re in the middle of the battle: back on the bounty board with the hull as it was, and the same battle again,
    // from round 1 with the same first hand.
    [Fact]
    public void RetryBringsTheBattleBackToItsStart() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        ShipData before = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        // Plain ints, taken before the battle, so the later compare sees the pre-battle values.
        int hp = before.currentHP, shield = before.currentShield;
        BattleManager battle = Play.EnterBattle(s);
        int enemy = Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.ID;
        string hand = Hand();
        s.Do(DragPower(0));
        s.Do("click EndTurnButton");
        // Waiting for round 2 puts Re after a full enemy turn, when the hull may already differ
        // from the saved values.
        Play.WaitUntil(s, () => battle.turnStatus == TurnStatus.PlayerTurn && battle.round == 2);

        s.Do("click Re", "wait 3");
        Assert.False(battle.inBattle);
        Assert.Contains("[WantedPanel]", s.Do("screen"));
        // Read again after Re rather than reusing before, so the check holds whether or not Re
        // replaces the ShipData object.
        ShipData after = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        Assert.Equal((hp, shield), (after.currentHP, after.currentShield));

        // The result is dropped: the asserts below keep using battle, so they rely on EnterBattle
        // bringing back the same BattleManager.
        Play.EnterBattle(s);
        Assert.Equal(1, battle.round);
        Assert.Equal(enemy, ((EnemyShipData)battle.enemyShip.shipData).dataShip.ID);
        // Hand() keeps card order, so this also checks the first hand is drawn in the same order.
        Assert.Equal(hand, Hand());
        Assert.DoesNotContain("Error:", s.Log);
    });

    // A power dropped onto a cannon whose three slots are full goes back to the hand; a move is refused with no moves
    // left and a second one in the same turn.
    [Fact]
    public void FullUnitAndSpentMovesAreRefused() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        BattleManager battle = Play.EnterBattle(s);
        PowerManager powers = Singleton<PowerManager>.Instance();
        // Three powers onto the second cannon fill all three of its slots and leave one power in
        // hand.
        for (int i = 0; i < 3; i++)
        {
            s.Do(DragPower(1));
        }
        ShipUnitController cannon = Cannons(battle)[1];
        Assert.Equal(3, cannon.GetLoadedSlotNum());

        // The refusal text may show in the drag's output or in the tips panel, so both are
        // searched together.
        string refused = s.Do(DragPower(1));
        refused += s.Do("screen TipsPanelBasePanel(Clone)");
        Assert.Equal(3, cannon.GetLoadedSlotNum());
        // Still 1: the refused power went back to the hand.
        Assert.Equal(1, powers.GetHandPowersNum());
        Assert.Contains("No free slot", refused);

        ShipData ship = battle.playerShip.shipData;
        int moves = ship.currentMove;
        // SetMove_Battle also takes a change: -moves brings the count to 0.
        ship.SetMove_Battle(-moves);
        Assert.Contains("No moves left", s.Do("click MoveUp", "screen TipsPanelBasePanel(Clone)"));
        Assert.Equal(0, battle.battlePlayerGridOffest);

        // Moves are restored. The first MoveDown takes the offset to -1 and costs one move; the
        // second is refused as "Already moved".
        ship.SetMove_Battle(moves);
        Assert.Contains("Already moved", s.Do("click MoveDown", "click MoveDown", "screen TipsPanelBasePanel(Clone)"));
        Assert.Equal(-1, battle.battlePlayerGridOffest);
        Assert.Equal(moves - 1, ship.currentMove);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // On a line facing both ships the higher total wins by the difference, a tie hurts no one; a won line damages
    // the enemy hull and counts its break down (a broken ship skips its next turn), a lost one hits the shield first.
    [Fact]
    public void LineResultsDamageAndBreak() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        BattleManager battle = Play.EnterBattle(s);
        // Only a line that faces a controller on both sides can produce a result against either
        // ship.
        BattleResultInfo line = battle.battleResultInfos.Values.First(i => i.playerShipController != null && i.enemyShipController != null);

        // The result is player minus enemy: 7 - 4 = 3 and 1 - 3 = -2; 5 - 5 = 0 leaves damageMaker
        // with no target.
        Assert.Equal(3, Result(line, 7, 4));
        Assert.Equal(-2, Result(line, 1, 3));
        Assert.Equal(0, Result(line, 5, 5));
        Assert.Null(line.damageMaker.target);

        ShipData enemy = battle.enemyShip.shipData;
        BreakSystem breakSystem = battle.enemyShip.breakSystem;
        int enemyHp = enemy.currentHP;
        // 3 - 1 = 2 points the damage at the enemy, and Damage removes 2 from its hull.
        Result(line, 3, 1);
        Assert.Same(battle.enemyShip, line.damageMaker.target);
        line.damageMaker.Damage(false);
        Assert.Equal(enemyHp - 2, enemy.currentHP);
        // breakLimit calls bring breakCount from the limit down to 0; breakTurn must stay false
        // until the last one.
        for (int i = breakSystem.breakLimit; i > 0; i--)
        {
            Assert.False(breakSystem.breakTurn);
            breakSystem.BreakCount(line.damageMaker);
        }
        Assert.Equal(0, breakSystem.breakCount.Value);
        Assert.True(breakSystem.breakTurn);
        // The broken enemy's AI skips exactly one turn.
        Assert.Equal(1, battle.enemyShip.AISequence.breakTurn);

        ShipData player = battle.playerShip.shipData;
        int hp = player.currentHP, shield = player.currentShield;
        // 0 - (shield - 1) hits the player for shield - 1, which the shield takes alone, leaving
        // 1.
        Result(line, 0, shield - 1);
        line.damageMaker.Damage(false);
        Assert.Equal((hp, 1), (player.currentHP, player.currentShield));
        // A hit of 3 against a shield of 1: the shield absorbs 1 and the other 2 go to the hull.
        Result(line, 0, 3);
        line.damageMaker.Damage(false);
        Assert.Equal((hp - 2, 0), (player.currentHP, player.currentShield));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The death check passes while both ships have hull left; once the enemy's is gone it ends the battle as a win.
    [Fact]
    public void DeathCheckEndsTheBattle() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        BattleManager battle = Play.EnterBattle(s);
        // Both ships have hull left, so the check passes and the battle goes on.
        Assert.False(battle.DeadCheck());
        Assert.False(battle.battleOver);

        // Damage equal to the enemy's current HP takes its hull to exactly 0.
        battle.enemyShip.TakeDamage(battle.enemyShip.shipData.currentHP, false);
        Assert.True(battle.DeadCheck());
        Assert.True(battle.battleOver);
        // Read 0.5 s in, while the victory tips are up.
        Assert.Contains("Text \"Victory\"", s.Do("wait 0.5", "screen BattleTipsWin(Clone)"));

        // Called directly here, rather than waiting on the battle flow, to finish the battle.
        battle.DeadEndEffect();
        Play.WaitUntil(s, () => !battle.inBattle);
        Assert.Equal(WantedProcessStatus.Win, Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleOver);
    });

    // Ship 77 (open from hunter LV 2) swaps two of its units by dragging one onto the other, for one exchange.
    [Fact]
    public void ExchangeShipSwapsTwoUnits() => Isolated.Run(() =>
    {
        using var s = new Session();
        SaveData data = Play.NewProfile(s);
        Play.EndTutorials(data);
        data.totalLV = 2;
        data.GetSaveDataShip(77).unlock = true;
        Play.ChooseShip(s, 1);
        Play.Start(s);
        BattleManager battle = Play.EnterBattle(s);
        ShipUnitController cannon = battle.playerShip.shipUnitControllers.Single(u => u.unitData.id == 11001);
        ShipUnitController device = battle.playerShip.shipUnitControllers.Single(u => u.unitData.id == 11801);
        (Vector2Int, Vector2Int) coors = (cannon.coor, device.coor);
        int exchanges = battle.playerShip.shipData.currentExchange;

        s.Do("drag ShipUnit/11001/Name/UnitCanvas/UnitButton ShipUnit/11801/Name/UnitCanvas/UnitButton", "wait 1");
        // Swapped: each unit now sits at the other's old coordinate.
        Assert.Equal((coors.Item2, coors.Item1), (cannon.coor, device.coor));
        // A swap spends exactly one exchange.
        Assert.Equal(exchanges - 1, battle.playerShip.shipData.currentExchange);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // Reward units that mark a range: 11107 in place of a cannon marks itself (off the centre) and the centre cell,
    // 12939 on an empty cell the cannons (the 11001 left in the hold makes Attack ask first). A power dragged onto each
    // shows its tips with the marks, which go back to the pool; the turn then runs with no error.
    [Fact]
    public void PowersDraggedOntoRewardUnitsShowTheirRange() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Singleton<ItemManager>.Instance().AddItem(11107, 1);
        Singleton<ItemManager>.Instance().AddItem(12939, 1);
        // From the hold, 11107 goes onto the first cannon's button and 12939 onto the first empty
        // cell.
        s.Do("wait 1", "drag CannonLayout/UnitCell/Image " + Cannon + "[0]", "drag SupportLayout/UnitCell/Image Cell/Button[0]");
        BattleManager battle = Play.EnterBattle(s);

        foreach (string unit in new[] { "11107", "12939", "11001" })
        {
            // Each drag takes whatever power is first in hand at that moment, so the name is read
            // again on every pass.
            s.Do("drag " + Singleton<PowerManager>.Instance().GetHandPowers()[0].powerController.name + " ShipUnit/" + unit + "/Name/UnitCanvas/UnitButton");
        }
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 11107, 12939, 11001 }.Select(id => battle.playerShip.shipUnitControllers.Single(u => u.unitData.id == id).GetLoadedSlotNum()));
        Dictionary<string, PoolData> pool = Singleton<PoolManager>.Instance().poolDic;
        // The three range-effect keys in the pool show the marks were put back there after the
        // tips.
        Assert.All(new[] { FilePath.rangeEffect, FilePath.rangeEffectError, FilePath.rangeEffectSelf }, path => Assert.True(pool.ContainsKey(path), path));
        s.Do("click EndTurnButton");
        Play.WaitUntil(s, () => !battle.inBattle || battle.turnStatus == TurnStatus.PlayerTurn);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // A cannon's AddPowerAdded refit (+1) leaves with it when it is replaced in battle, and stays once when it is upgraded.
    [Fact]
    public void RefitBonusLeavesWithAReplacedUnitAndStaysOnAnUpgrade() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        // The refit is added before the battle opens, so the cannons' controllers are built with
        // it.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.grid.TraversalGridContent(c =>
        {
            if (c.unitData != null && c.unitData.id == 11001) c.unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
        });
        BattleManager battle = Play.EnterBattle(s);
        List<ShipUnitController> cannons = Cannons(battle);
        Assert.Equal(1, cannons[0].powerDataContainer.GetUnitPowerAddedTotal());

        // A fresh 11001 at level 1 on the same cell does not carry the old unit's refit: total 0.
        ShipUnitController replaced = battle.playerShip.ReplaceUnit(11001, 1, cannons[0].coor);
        Assert.Equal(0, replaced.powerDataContainer.GetUnitPowerAddedTotal());

        // Upgrading from level 1 to 2 keeps the refit once: 1, not 2.
        battle.playerShip.UpgradeUnit(cannons[1].unitData, cannons[1].coor);
        Assert.Equal(2, cannons[1].unitData.lv);
        Assert.Equal(1, cannons[1].powerDataContainer.GetUnitPowerAddedTotal());
    });

    // Slot Tuner (12904) on the left of a cannon with slots 1, 2, 3 lowers its highest slot by one at the start of each
    // player turn, down to all 1.
    [Fact]
    public void SlotTunerLowersTheHighestSlotOfItsRightUnitEachTurn() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Singleton<ItemManager>.Instance().AddItem(11013, 1);
        // The cannon is placed before the tuner, which then goes onto 11801's button.
        s.Do("wait 1", "drag CannonLayout/UnitCell/Image " + Cannon + "[1]");
        Singleton<ItemManager>.Instance().AddItem(12904, 1);
        s.Do("wait 1", "drag SupportLayout/UnitCell/Image ShipUnit/11801/Name/UnitCanvas/UnitButton");
        BattleManager battle = Play.EnterBattle(s);
        ShipUnitController cannon = battle.playerShip.shipUnitControllers.Single(u => u.unitData.id == 11013);
        // Each slot counts rare - 1, so all-1 slots give 0. Slots 1, 2, 3 would give 3; the
        // expected first entry, 2, means one slot was already lowered when the battle opened.
        List<int> levelsAboveOne = new List<int> { cannon.unitSlots.Sum(slot => slot.rare - 1) };
        // Two player turns take the count from 2 to 1 to 0; the loop also stops if the battle ends
        // early.
        for (int turn = 0; turn < 2 && battle.inBattle; turn++)
        {
            s.Do("click EndTurnButton");
            Play.WaitUntil(s, () => !battle.inBattle || battle.turnStatus == TurnStatus.PlayerTurn);
            levelsAboveOne.Add(cannon.unitSlots.Sum(slot => slot.rare - 1));
        }
        Assert.Equal(new[] { 2, 1, 0 }, levelsAboveOne);
    });

    /// <summary>
    /// Both sides keep their own controller, line and container, and only the totals change.
    /// RefreshDamage comes after GetResult, and callers read damageMaker.target right after.
    /// </summary>
    private static int Result(BattleResultInfo line, int player, int enemy)
    {
        line.SetPlayerInfo(line.playerShipController, line.playerLine, player, line.playerContainer);
        line.SetEnemyInfo(line.enemyShipController, line.enemyLine, enemy, line.enemyContainer);
        line.GetResult();
        line.RefreshDamage();
        return line.result;
    }

    // The first power of the hand dragged onto the first or second cannon of ship 7.
    private static string DragPower(int cannon)
    {
        // The hand's first power is read when the command is built, so each call drags the current
        // first card.
        return "drag " + Singleton<PowerManager>.Instance().GetHandPowers()[0].powerController.name + " " + Cannon + "[" + cannon + "]";
    }

    private static List<ShipUnitController> Cannons(BattleManager battle)
    {
        // Ordered by sibling index so the list lines up with the [0] and [1] used in the drag
        // path.
        return battle.playerShip.shipUnitControllers.Where(u => u.unitData.id == 11001).OrderBy(u => u.transform.GetSiblingIndex()).ToList();
    }

    private static string Hand()
    {
        // Power and colour per card, joined in hand order, so two hands match only if they are
        // drawn in the same order.
        return string.Join(",", Singleton<PowerManager>.Instance().GetHandPowers().Select(e => e.power + "" + e.powerColor));
    }
}
