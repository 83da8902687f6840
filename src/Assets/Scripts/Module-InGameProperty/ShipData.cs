/*
 * Holds one ship's stat pools (HP, shield, move, exchange, load limit) and its grid of cells, and
 * changes those stats through clamping helpers that return the amount actually applied. AddMax,
 * SubMax, AddCurrent and SubCurrent work on values passed by ref, so the same clamping serves both
 * the real fields and caller-owned preview copies. Most setters pick a branch by the sign of the
 * offset, clamp, then raise an EventCenter event with the ship and the result. The grid queries
 * walk GridMap<ShipCell> to collect cells or units by row, column, tag or status, and several
 * virtual members are empty or return zero here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// this script store all data for each single ship

public class ShipData :IData
{
    /// <summary>
    /// Id from shipdata csv, not the same with saved data.
    /// </summary>
    public int dataID { get;protected set; }


    /// <summary>
    /// saved data are from dataid, but might have different values
    /// </summary>
    public int saveDataID { get; protected set; }

    public ShipType shipType;
    public Vector2Int shipCenter;
    public Vector2Int shipSize;

    /// <summary>
    /// The current values are kept between 0 and their max only when changed through the helpers
    /// below; the fields are public, so direct writes skip that clamping.
    /// </summary>
    public int currentHP;
    public int maxHP;

    public int currentShield;
    public int maxShield;

    public int currentMove;
    public int maxMove;

    public int currentExchange;
    public int maxExchange;

    /// <summary>
    /// Stays null until InitGrid assigns it, and InitGrid is empty in this class; only
    /// GetEquipedShipCells and GetEmptyShipCells build it on demand, while the other queries need
    /// it set beforehand.
    /// </summary>
    public GridMap<ShipCell> grid { get; protected set; }

    /// <summary>
    /// Starts at 6 and is changed in this class only by SetLoad, with no lower or upper bound.
    /// </summary>
    public int shipLoadLimit = 6;

    /// <summary>
    /// Leaves dataID and saveDataID at 0 and loads nothing; GetSaveDataID then falls back to
    /// dataID.
    /// </summary>
    public ShipData() { }

    public ShipData(int dataID)
    {
        // Both ids start equal, so the saved record initially points at the same source row that
        // ReadFromCSV loads from.
        this.dataID = dataID;
        saveDataID=dataID;
        ReadFromCSV();
    }

    /// <summary>
    /// Changes the source id and reloads stats but keeps saveDataID, so a ship can load new source
    /// values while still saving under its old id.
    /// </summary>
    public virtual void ResetDataID(int dataID)
    {
        this.dataID = dataID;
        ReadFromCSV();
    }

    /// <summary>
    /// Swaps only the id with no reload, so every stat keeps its current value.
    /// </summary>
    public virtual void ResetDataIDInProcess(int dataID)
    {
        this.dataID = dataID;
    }

    public int GetSaveDataID()
    {
        // this return avoid problems if client forget to set save data id...
        if (saveDataID == 0)
        {
            return dataID;
        }
        return saveDataID;
    }

    public virtual void ReadFromCSV()
    {

    }

    /// <summary>
    /// Refills shield and exchange to their max at battle start; HP and move carry over unchanged.
    /// </summary>
    public virtual void InitOnBattle()
    {
        currentShield = maxShield;
        currentExchange = maxExchange;
    }

    public virtual void InitGrid(float cellSize=1f)
    {
    }

    public virtual Vector3 GetOrigionOffset()
    {
        return Vector3.zero;
    }

    public virtual Vector2Int GetShipCenter()
    {
        return Vector2Int.zero;
    }

    // return how many added or subtracted
    public virtual int AddMax(ref int max, int offset)
    {
        max += offset;
        return offset;
    }

    // return how many added or subtracted
    public virtual int SubMax(ref int max, int offset)
    {
        if (max - offset <= 0)
        {
            offset = max;
        }
        max -= offset;
        return offset;
    }

    /// <summary>
    /// Adds only while the sum stays strictly below max; otherwise fills to max and returns the
    /// gap. E.g. max 10, current 8, offset 5: 10 &gt; 13 is false, so offset becomes 2 and current
    /// 10.
    /// </summary>
    public virtual int AddCurrent(ref int max,ref int current, int offset)
    {
        if (max > offset + current)
        {
            current += offset;
        }
        else
        // over max
        {
            offset = max - current;
            current = max;
        }
        return offset;
    }

    /// <summary>
    /// Floors current at 0 and returns what was really removed; e.g. current 4, offset 6 gives
    /// offset 4 and current 0.
    /// </summary>
    public virtual int SubCurrent(ref int current,int offset)
    {
        if (current - offset > 0)
        {
            current -= offset;
        }
        else
        {
            offset = current;
            current = 0;
        }
        return offset;
    }

    /// <summary>
    /// hp value cant be negative
    /// and it cant exceed maxhp
    /// this will be called in normal state, not battle
    /// </summary>
    /// <param name="offset"></param>
    public virtual void SetHP_Normal(int offset)
    {
        // A zero offset goes down the heal branch; the damage branch passes the positive amount to
        // SubCurrent, and both events carry the applied amount, not the requested one.
        if (offset >= 0)
        {
            int offsetResult = AddCurrent(ref maxHP,ref currentHP, offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.healDamage_normal, this, offsetResult);
        }
        else
        {
            int offsetResult = SubCurrent(ref currentHP, -offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.takeDamage_normal, this, offsetResult);
        }
    }

    /// <summary>
    /// take damage from enemy weapons
    /// will check Hp damage reduce
    /// </summary>
    public virtual int SetHP_Battle(int offset)
    {
        if (offset >= 0)
        {
            // on health healed
            int offsetResult = AddCurrent(ref maxHP, ref currentHP, offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.hpHealed, this, offsetResult);
            return offsetResult;
        }
        else
        {
            // on take hp damage
            DynamicValue<int> damage = new (-offset);
            // The hpDamagePre event is raised before any HP is removed, and damage.Value is read
            // only afterwards, so the amount subtracted is whatever Value holds once the event
            // returns.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.hpDamagePre,this, damage);

            // Overwrites the requested damage with what SubCurrent really removed, so hpDamaged
            // and the return value never exceed the HP that was left.
            damage.Value = SubCurrent(ref currentHP, damage.Value);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.hpDamaged,this, damage);
            return damage.Value;
        }
    }

    /// <summary>
    /// Runs the same clamping against a caller-owned HP copy, so the real currentHP is untouched;
    /// the heal branch raises no event, while the damage branch raises the preview pair.
    /// </summary>
    public virtual int SetHP_BattlePreview(ref int previewCurrentHP, int offset)
    {
        if (offset >= 0)
        {
            // on health healed
            return AddCurrent(ref maxHP, ref previewCurrentHP, offset);
        }
        else
        {
            // on take hp damage
            DynamicValue<int> damage = new (-offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.hpDamagePrePreview, this, damage);

            damage.Value = SubCurrent(ref previewCurrentHP, damage.Value);
          
            Singleton<EventCenter>.Instance().EventTrigger(EventName.hpDamagedPreview, this, damage);
            return damage.Value;
        }
    }

    /// <summary>
    /// Basicly the setter of maxHP
    /// offset could be negative, raise will not trigger health heal
    /// if negative, it could damage ship, also damage ship inert
    /// </summary>
    public virtual void SetMaxHP_Normal(int offset)
    {
        if (offset >= 0)
        {
            // Raising the max also heals by the same amount through SetHP_Normal; e.g. max 10,
            // current 7, offset 3 gives max 13 and current 10.
            int offsetResult = AddMax(ref maxHP, offset);
            SetHP_Normal(offsetResult);
        }
        else
        {
            // After the max shrinks (floored at 0), any HP above the new max is removed as normal
            // damage so takeDamage_normal fires for the loss.
            SubMax(ref maxHP, -offset);

            if (currentHP > maxHP)
            {
                //  find subsstract
                SetHP_Normal(maxHP - currentHP);

                //extreme situation subsstract resistance
                if (currentHP > maxHP)
                {
                    // Forces current down to max directly if HP is still above it after the damage
                    // call.
                    currentHP = maxHP;
                }
            }

        }
    }

    // basic property related logic using the method above

    public virtual int SetCurrentShield_Battle(int offset)
    {
        if (offset >= 0)
        {
            // on shield healed
            int healSheild = AddCurrent(ref maxShield, ref currentShield, offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldHealed, this, healSheild);

            return healSheild;
        }
        else
        {
            // on damage dispire,
            int subShieldValue = SubCurrent(ref currentShield, -offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldDamaged,this, subShieldValue);

            // on shield dispire
            if (subShieldValue != 0 && currentShield == 0)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldBreak,this);
            }

            return subShieldValue;
        }
    }


    /// <summary>
    /// Same flow as SetCurrentShield_Battle but on a caller-owned shield copy with preview event
    /// names, leaving currentShield unchanged.
    /// </summary>
    public virtual int SetCurrentShield_BattlePreview(ref int previewCurrentShield, int offset)
    {
        if (offset >= 0)
        {
            // on shield healed
            int healSheild = AddCurrent(ref maxShield, ref previewCurrentShield, offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldHealedPreview, this, healSheild);

            return healSheild;
        }
        else
        {
            // on damage dispire,
            int subShieldValue = SubCurrent(ref previewCurrentShield, -offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldDamagedPreview, this, subShieldValue);

            // on shield dispire
            if (subShieldValue != 0 && previewCurrentShield == 0)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldBreakPreview, this);
            }

            return subShieldValue;
        }
    }



    /// <summary>
    /// Basicly the setter of maxShield
    /// offset could be negative
    /// </summary>
    public virtual void SetMaxShield(int offset)
    {
        // healed

        if (offset >= 0)
        {
            maxShield += offset;
            // Raising the max always refills the shield completely, whatever its current value
            // was.
            currentShield = maxShield; // heal max
            Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldMaxAdd,this, offset);

            return;
        }

        // damaged
       

            if (maxShield + offset > 0)
            {
                maxShield += offset;
                // Shrinking also refills current to the new max, so current can rise here if it
                // was below.
                currentShield = maxShield;

                Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldMaxSub, this, -offset);

            }
            else
            {
                // Reports the whole old max as the amount removed before zeroing both values.
                Singleton<EventCenter>.Instance().EventTrigger(EventName.shieldMaxSub, this, -maxShield);

                currentShield = 0;
                maxShield = 0;
        }

    }

    public virtual void SetMove_Normal(int offset)
    {
        if (offset >= 0)
        {
            int offsetResult = AddCurrent(ref maxMove, ref currentMove, offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.moveAdd_normal, this, offsetResult);

        }
        else
        {
            int offsetResult = SubCurrent(ref currentMove, -offset);
            // Unlike the HP events, the subtract event here carries a negative number, the applied
            // amount with its sign.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.moveSub_normal, this, -offsetResult);

        }
    }

    public virtual void SetMove_Battle(int offset)
    {
        if (offset >= 0)
        {
            int offsetResult = AddCurrent(ref maxMove, ref currentMove, offset);

            // One event name covers both directions in battle; the sign of the payload shows
            // whether move was gained or spent.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.moveChangeInBattle, this, offsetResult);
        }
        else
        {
            int offsetResult = SubCurrent(ref currentMove, -offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.moveChangeInBattle, this, -offsetResult);
        }
    }

    /// <summary>
    /// Clamps against the real maxMove but changes only the caller's copy, raising the preview
    /// event with a signed amount.
    /// </summary>
    public virtual void SetMove_BattlePreview(ref int currentMovePreview, int offset)
    {
        if (offset >= 0)
        {
            int offsetResult = AddCurrent(ref maxMove, ref currentMovePreview, offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.moveChangeInBattlePreview, this, offsetResult);
        }
        else
        {
            int offsetResult = SubCurrent(ref currentMovePreview, -offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.moveChangeInBattlePreview, this, -offsetResult);
        }
    }
    /// <summary>
    /// Set max move for ship, offset could be negative
    /// </summary>
    /// <param name="offset"></param>
    public virtual void SetMaxMove(int offset)
    {
        if (offset >= 0)
        {
            int offsetResult = AddMax(ref maxMove, offset);
            // Raising the max grants the same amount of current move, still capped by the new max.
            SetMove_Normal(offsetResult);

        }
        else
        {
            SubMax(ref maxMove, -offset);

            if (currentMove > maxMove)
            {
                // Since current is above the new max, which is at least 0, subtracting the
                // difference always lands current exactly on maxMove.
                SetMove_Normal(maxMove - currentMove);
            }
        }
    }

    /// <summary>
    /// Set max move for ship, offset could be negative
    /// </summary>
    /// <param name="offset"></param>
    public virtual void SetMaxMove_Battle(int offset)
    {
        if (offset >= 0)
        {
            int offsetResult = AddMax(ref maxMove, offset);
            SetMove_Battle(offsetResult);

        }
        else
        {
            SubMax(ref maxMove, -offset);

            if (currentMove > maxMove)
            {
                // Same as SetMaxMove but goes through SetMove_Battle, so a battle-time move event
                // is raised instead of the normal ones.
                SetMove_Battle(maxMove - currentMove);
            }
        }
    }


    public virtual void SetExchange_Normal(int offset)
    {
        // healed
        if (offset >= 0)
        {
            int offsetResult = AddCurrent(ref maxExchange, ref currentExchange, offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangeAdd_normal, this, offsetResult);

        }
        else
        {
            int offsetResult = SubCurrent(ref currentExchange, -offset);
            // As with move, the subtract event carries a negative applied amount.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangeSub_normal, this, -offsetResult);

        }
    }

    public virtual void SetExchange_Battle(int offset)
    {
        // healed
        if (offset >= 0)
        {
            AddCurrent(ref maxExchange, ref currentExchange, offset);

            // The battle exchange event carries the resulting currentExchange, not the change,
            // unlike the other battle setters.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangeChangeInBattle, this, currentExchange);

        }
        else
        {
            SubCurrent(ref currentExchange, -offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangeChangeInBattle, this, currentExchange);
        }
    }

    public virtual void SetExchange_BattlePreview(ref int currentExchangePreview, int offset)
    {
        // healed
        if (offset >= 0)
        {
            // Works on a caller-owned copy and reports the resulting preview value, not the
            // change.
            AddCurrent(ref maxExchange, ref currentExchangePreview, offset);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangeChangeInBattlePreview, this, currentExchangePreview);

        }
        else
        {
            SubCurrent(ref currentExchangePreview, -offset);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangeChangeInBattlePreview, this, currentExchangePreview);
        }
    }

    /// <summary>
    ///   this function will also affect current ship exchange reserve, both on max and current
    /// </summary>
    /// <param name="offset"></param>
    public virtual void SetMaxExchange_Normal(int offset)
    {
        if (offset >= 0)
        {
            int offsetResult = AddMax(ref maxExchange, offset);
            // Raising max exchange also adds that much current exchange, capped by the new max.
            SetExchange_Normal(offsetResult);
        }
        else
        {
            SubMax(ref maxExchange, -offset);
            if (currentExchange > maxExchange)
            {
                // Pulls current down to the new max when it now exceeds it, raising
                // exchangeSub_normal for the drop.
                SetExchange_Normal(maxExchange - currentExchange);
            }
        }
    }
    /// <summary>
    ///   this function will also affect current ship exchange reserve, both on max and current
    /// </summary>
    /// <param name="offset"></param>
    public virtual void SetMaxExchange_Battle(int offset)
    {
        if (offset >= 0)
        {
            int offsetResult = AddMax(ref maxExchange, offset);
            SetExchange_Battle(offsetResult);
        }
        else
        {
            SubMax(ref maxExchange, -offset);
            if (currentExchange > maxExchange)
            {
                // Same trimming as the normal version, but the event carries the final
                // currentExchange.
                SetExchange_Battle(maxExchange - currentExchange);

            }
        }
    }

    public void SetLoad(int offset)
    {
        // Unclamped, so a large negative offset can take the limit below zero.
        shipLoadLimit += offset;

        // The loadLimit event carries only the offset, with no ship reference, unlike the other
        // events here.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.loadLimit, offset);

    }

    /// <summary>
    /// Find a unit by its location coordinates, if not return null;
    /// </summary>
    public ShipUnitController FindShipUnitByCoor(int x, int y)
    {
        ShipCell shipCell = grid.GetContent(x, y);

        // Returns null both when no cell comes back and when the cell holds no unit.
        if (shipCell != null && (shipCell.shipUnitController != null))
        {
            return shipCell.shipUnitController;
        }
        return null;
    }

    public ShipCell FindShipCellByCoor(int x,int y)
    {
        return grid.GetContent(x, y);
    }

    /// <summary>
    /// return all units on ships at wanted y line
    /// </summary>
    public List<ShipUnitController> GetShipUnitsByLine(int y)
    {
        // Matches on the unit controller's own coor.y rather than the cell's row.
        List<ShipUnitController> shipUnits = new ();
        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                if (shipCell.shipUnitController.coor.y == y)
                {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });
        return shipUnits;
    }

    public List<ShipCell> GetShipCellsByLine(int y)
    {
        // Keeps only non-null cells whose own coor.y equals y.
        List<ShipCell> result = new();
        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell != null)
            {
                if (shipCell.coor.y == y)
                {
                    result.Add(shipCell);
                }
            }
        });
        return result;
    }

    public List<ShipCell> GetShipCellsByVerticle(int x)
    {
        // Column counterpart of GetShipCellsByLine, matching on the cell's coor.x.
        List<ShipCell> result = new();
        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell != null)
            {
                if (shipCell.coor.x == x)
                {
                    result.Add(shipCell);
                }
            }
        });
        return result;
    }

    /// <summary>
    /// return all units on ships
    /// </summary>
    public List<ShipUnitController> GetShipUnits()
    {
        List<ShipUnitController> shipUnits = new();
        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// return all ship cannons on ship
    /// </summary>
    public List<ShipUnitController> GetShipCannons()
    {
        // Keeps only units tagged Cannon; other units on the grid are skipped.
        List<ShipUnitController> shipUnits = new();
        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }


    public List<ShipCell> GetEquipedShipCells()
    {
        List<ShipCell> shipCells = new List<ShipCell>();

        // Builds the grid with cell size 1 when none exists; this relies on an InitGrid override,
        // since the base one does nothing.
        if (grid==null)
        {
            InitGrid(1f);
        }

        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipCellStatus == ShipCellStatus.Equipped)
            {
                shipCells.Add(shipCell);
            }
        });

        return shipCells;
    }

    public List<ShipCell> GetEmptyShipCells()
    {
        List<ShipCell> shipCells = new List<ShipCell>();

        if (grid == null)
        {
            InitGrid(1f);
        }

        grid.TraversalGridContent((shipCell) =>
        {
            // A cell counts as empty when its status is anything but None and it holds no unit
            // controller, so cells marked Equipped but without a controller are included too.
            if (shipCell.shipCellStatus != ShipCellStatus.None && shipCell.shipUnitController == null)
            {
                shipCells.Add(shipCell);
            }
        });

        return shipCells;
    }

    public int GetShipUnitsEquiptLimits()
    {
        int limit = 0;

        // Adds up GetEquiptLimit of every cell that carries unitData; cells without unitData add
        // nothing, and an empty grid gives 0.
        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.unitData != null)
            {
                limit += shipCell.unitData.GetEquiptLimit();
            }
        });

        return limit;
    }

    public bool CheckUnitIsEquipted(UnitData unitData)
    {
        bool check = false;

        // Compares by reference and keeps scanning after a match, returning true if any cell holds
        // that same UnitData instance.
        grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.unitData == unitData)
            {
                check= true;
            }
        });

        return check;
    }


}
