/// <summary>
/// 商店部件格子，部件显示交给同物体上的ItemCell
/// </summary>
public class ShopUnitCell : ShopBaseCell
{
	private ItemCell itemCell;

	protected override void Awake()
	{
		base.Awake();
		// Needs an ItemCell on the same object, since drawing and hover handling are both
		// forwarded to it.
		this.itemCell = base.GetComponent<ItemCell>();
	}

	public override void Refresh(Item item)
	{
		base.Refresh(item);
		if (item != null)
		{
			this.itemCell.Init(item as ItemUnit, false, ShowDir.up);
		}
	}

	/// <summary>
	/// Unlike ShopTreasureCell, this does not call base.OnPointEnter.
	/// </summary>
	public override void OnPointEnter()
	{
		if (this.item != null)
		{
			this.itemCell.OnPointEnter();
		}
	}

	/// <summary>
	/// Exit is forwarded even with no item, so a tip opened earlier is still closed.
	/// </summary>
	public override void OnPointExit()
	{
		this.itemCell.OnPointExit();
	}

	public void Clear()
	{
		this.item = null;
	}
}
