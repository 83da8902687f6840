/*
 * Loads a player ship's layout and stats from its DataShip row and PlayerShipAsset, builds the
 * cell grid from the asset's coordinate list, and keeps the power and power-colour weight lists
 * that make up its core. Every add or remove of a weight raises coreAddChange or coreRemoveChange
 * with that weight object. The grid builders read shipSize, coors and playerShipCellAsset, so
 * ReadFromCSV or SetShipAssets has to fill these first. A global no-HP-loss switch can block
 * damage passed to SetHP_Normal.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;

public struct ShipUpgradeInfo
{
	public ShipUpgradeType shipUpgradeType;
	public int lv;
	public ShipUpgradeInfo(ShipUpgradeType shipUpgradeType, int lv)
	{
		this.shipUpgradeType = shipUpgradeType;
		this.lv = lv;
	}
}

public class PlayerShipData : ShipData, IData
{
	public List<PowerWeight> powerWeights = new List<PowerWeight>();
	public List<PowerColorWeight> powerColorWeights = new List<PowerColorWeight>();
	public List<PlayerShipCellAsset> playerShipCellAsset;
	public DataShip dataShip { get; private set; }
	/// <summary>
	/// Index i of this list pairs with playerShipCellAsset[i], and the grid builders rely on that
	/// pairing through IndexOf.
	/// </summary>
	public List<Vector2Int> coors=new List<Vector2Int>();
	public PlayerShipData()
	{

	}

	public PlayerShipData(int dataID):base(dataID)
	{
		// The grid is built at cell size 1 right after base construction, so the layout fields
		// must already be set by then.
		InitGrid(1f);
	}

	public override void ResetDataID(int dataID)
	{
		this.dataID = dataID;
		ReadFromCSV();
		// The grid is cleared so that InitGrid builds a new grid for the new ship, instead of only
		// re-initializing the old cells.
		this.grid = null;
		InitGrid(1f);
	}

	/// <summary>
	/// Only the layout is loaded here, while HP, shield, move and core stay as they are, unlike in
	/// ReadFromCSV.
	/// </summary>
	public void SetShipAssets()
	{
		dataShip = DataShipManager.Instance().GetDataByID(this.dataID);
		var a=Singleton<ResourcesManager>.Instance().Load<PlayerShipAsset>(dataShip.ShipDataPath);
		shipSize = a.Size;
		coors = a.coors;
		shipCenter = a.ShipCenter;
		playerShipCellAsset = a.shipCellAssets;
	}	

	public override void ReadFromCSV()
	{
		dataShip = DataShipManager.Instance().GetDataByID(this.dataID);
		var a= Singleton<ResourcesManager>.Instance().Load<PlayerShipAsset>(dataShip.ShipDataPath);
		shipSize = a.Size;
		coors = a.coors;
		shipCenter = a.ShipCenter;
		playerShipCellAsset = a.shipCellAssets;

		maxHP = dataShip.HP;
		currentHP = maxHP;
		shipType = (ShipType)dataShip.ShipType;
		// ShipTypeProperty sets the max shield for Shield ships and the max exchange for Exchange
		// ships, and any other ship type ignores it.
		switch (shipType)
		{
			case ShipType.Shield:
				maxShield = dataShip.ShipTypeProperty;
				currentShield = maxShield;
				break;
			case ShipType.Exchange:
				maxExchange = dataShip.ShipTypeProperty;
				currentExchange = maxExchange;
				break;
			default:
				break;
		}
		maxMove = dataShip.Move;
		currentMove = maxMove;
		InitCore(dataShip.PowerCoreWeight, dataShip.PowerColorWeight);
	}

	public override Vector2Int GetShipCenter()
	{
		return shipCenter;
	}

	public override Vector3 GetOrigionOffset()
	{
		// The centre is negated. For example, centre (3,2) gives (-3,-2,0).
		return -new Vector3(shipCenter.x * 1f, shipCenter.y * 1f, 0);
	}

	/// <summary>
	/// Array index i stands for power i+1, or colour (PowerColor)(i+1), and the value there is how
	/// many weights to add. For example, powers [2,0,1] adds power 1 twice and power 3 once. A null
	/// array is skipped, and the lists are cleared first without raising removal events.
	/// </summary>
	public void InitCore(int[] powers, int[] powerColors)
	{
		powerWeights.Clear();
		powerColorWeights.Clear();
		if (powers != null)
		{
			for (int i = 0; i < powers.Length; i++)
			{
				if (powers[i] != 0)
				{
					for (int j = 0; j < powers[i]; j++)
					{
						AddPowerWeight(i + 1);
					}
				}
			}
		}
		if (powerColors != null)
		{
			for (int i = 0; i < powerColors.Length; i++)
			{
				if (powerColors[i] != 0)
				{
					for (int j = 0; j < powerColors[i]; j++)
					{
						AddPowerColorWeight((PowerColor)(i + 1));
					}
				}
			}
		}
	}

	public void AddPowerWeight(int power)
	{
		var pW=new PowerWeight(power);
		powerWeights.Add(pW);
		Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreAddChange,pW);
	}

	public void AddPowerColorWeight(PowerColor powerColor)
	{
		var pC=new PowerColorWeight(powerColor);
		powerColorWeights.Add(pC);

		Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreAddChange,pC);
	}

	public void RemovePowerWeight(PowerWeight power)
	{
		powerWeights.Remove(power);
		Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, power);
	}

	public void RemovePowerWeightAt(int index)
	{
		var v = powerWeights[index];
		powerWeights.RemoveAt(index);
		Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, v);
	}

	public void RemovePowerColorWeight(PowerColorWeight powerColor)
	{
		powerColorWeights.Remove(powerColor);
		Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, powerColor);
	}

	public void RemovePowerColorWeightAt(int index)
	{
		var v = powerColorWeights[index];
		powerColorWeights.RemoveAt(index);
		Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, v);
	}

	public void ClearCore()
	{
		// The weights are collected while they are removed from PowerManager's core, and the
		// removal events are raised only after that loop ends. Colour weights are left alone here
		// and handled by ClearColorCore.
		var powers = new List<PowerWeight>();
		foreach (var p in this.powerWeights)
		{
			Singleton<PowerManager>.Instance().powerCore.RemoveWeight(p);
			powers.Add(p);
		}
		foreach (var i in powers)
		{
			Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, i);
		}
		this.powerWeights.Clear();
	}

	public void ClearColorCore()
	{
		var powerColors = new List<PowerColorWeight>();
		foreach (var p in this.powerColorWeights)
		{
			Singleton<PowerManager>.Instance().powerColorCore.RemoveWeight(p);
			powerColors.Add(p);
		}
		foreach (var i in powerColors)
		{
			Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, i);
		}
		this.powerColorWeights.Clear();
	}

	public void ResetEmptyGrid(float cellSize = 1.0f)
	{
		// Any cell whose asset unit ID is not -1 starts out Empty, so no preset units are placed.
		// Coordinates outside coors get null.
		grid = new GridMap<ShipCell>((int)shipSize.x, (int)shipSize.y, cellSize, Vector3.zero, (GridMap<ShipCell> cell, Vector2Int coor) => {
			if (this.coors.Contains(coor))
			{
				var cellAsset=playerShipCellAsset[this.coors.IndexOf(coor)];
				if (cellAsset.unitID == -1)
				{
					return new ShipCell(this, coor, cellAsset, ShipCellStatus.None);
				}
				else
				{
					return new ShipCell(this, coor, cellAsset, ShipCellStatus.Empty);
				}
			}
			else
			{
				return null;
			}
		});
	}

	public override void InitGrid(float cellSize=1.0f)
	{
		if (grid != null)
		{
			// When a grid already exists, only its cells are re-initialized with this ship, and
			// they keep their contents and status.
			grid.TraversalGridContent((cell) => {
				cell.Init(this);
			});
			return;
		}
		
		grid = new GridMap<ShipCell>((int)shipSize.x, (int)shipSize.y, cellSize, Vector3.zero, (GridMap<ShipCell> cell, Vector2Int coor) => {
				if (this.coors.Contains(coor))
				{
					var cellAsset = playerShipCellAsset[this.coors.IndexOf(coor)];
					// A unit ID of 0 gives an Empty cell, -1 gives None, and any other ID gives an
					// Equipped cell.
					if (cellAsset.unitID == 0)
					{
						return new ShipCell(this, coor, cellAsset, ShipCellStatus.Empty);
					}
					else
					{
						if (cellAsset.unitID == -1)
						{
							return new ShipCell(this, coor, cellAsset, ShipCellStatus.None);
						}
						else
						{
							return new ShipCell(this, coor, cellAsset, ShipCellStatus.Equipped);
						}
					}
				}
				else
				{
					return null;
				}
			});

		
	}

	public bool CheckNormalHP(int offset)
	{
		// While noLoseHPOut is set, every offset passes the check.
		if (Define.defineValue.noLoseHPOut)
			return true;
		// For example, with currentHP 5, an offset of -5 returns false and an offset of -4 returns
		// true.
		if (this.currentHP + offset <= 0)
		{
			return false;
		}
		return true;
	}

	public override void SetHP_Normal(int offset)
	{
		// Only negative offsets are blocked, and they raise noDamage_normal instead; healing still
		// goes to the base method.
		if (Define.defineValue.noLoseHPOut&&offset<0)
		{
			Singleton<EventCenter>.Instance().EventTrigger(EventName.noDamage_normal);
			return;
		}
		base.SetHP_Normal(offset);
	}
}
