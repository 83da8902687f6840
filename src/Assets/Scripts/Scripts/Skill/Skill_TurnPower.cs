/// <summary>
/// A generator with limited uses. OnInitController takes the Buff_Use, sets its num to 3, exposes
/// that num through extraArgs and loads four counter sprites. Each use spends one charge and
/// creates args[0] powers whose value is the current battle round, White at level 1 and Purple
/// otherwise. At zero charges the buff is made unusable, and CheckSprite keeps the unit's sprite
/// matching the charges left.
/// </summary>
public class Skill_TurnPower : ShipUnitSkill, IUse
{
    private Buff_Use use;

       private UnityEngine.Sprite sprite_3;

       private UnityEngine.Sprite sprite_2;

       private UnityEngine.Sprite sprite_1;

       private UnityEngine.Sprite sprite_0;



     public override void OnInitController(ShipUnitController shipUnitController)

    {
	    base.OnInitController(shipUnitController);
	    this.use = this.GetBuff<Buff_Use>();
	    this.extraArgs.Add(this.use.num);
	    this.use.num.Value = 3;
	    this.sprite_3 = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>("Sprites/Units/device_round_energy_3");
	    this.sprite_2 = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>("Sprites/Units/device_round_energy_2");
	    this.sprite_1 = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>("Sprites/Units/device_round_energy_1");
	    this.sprite_0 = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>("Sprites/Units/device_round_energy_0");
	    this.CheckSprite();
    }


    /// <summary>
    /// Picks sprite_3 down to sprite_0 by the charges left. Any value outside 1 to 3 shows
    /// sprite_0.
    /// </summary>
    private void CheckSprite()
    {
	    if (this.use.num.Value == 3)
	    {
		    this.ChangeSprite(this.sprite_3, 0);
	    }
	    else if (this.use.num.Value == 2)
	    {
		    this.ChangeSprite(this.sprite_2, 0);
	    }
	    else if (this.use.num.Value == 1)
	    {
		    this.ChangeSprite(this.sprite_1, 0);
	    }
	    else
	    {
		    this.ChangeSprite(this.sprite_0, 0);
	    }
    }

    public void OnUse()
    {
	    PowerColor color = PowerColor.Purple;
	    if (this.shipUnitController.unitData.lv == 1)
	    {
		    color = PowerColor.White;
	    }
	    if (this.use.num.Value > 0)
	    {
		    this.use.num.Value--;
		    for (int i = 0; i < args[0]; i++)
		    {
			    // Each power equals the round number: for example, round 4 with args[0] 2 creates
			    // two powers of 4.
			    CreatePower(Singleton<BattleManager>.Instance().round, color, true, false);
		    }
		    SkillTextFlow();
	    }
	    // This check also runs when no charge was spent, so a count at or below zero always locks
	    // the buff and clamps num to 0.
	    if (this.use.num.Value <= 0)
	    {
		    this.use.once.Value = false;
		    this.use.useable = false;
		    this.use.num.Value = 0;
	    }
	    this.CheckSprite();
    }

    public void OnUsePreview()
    {
	    PowerColor color = PowerColor.Purple;
	    if (this.shipUnitController.unitData.lv == 1)
	    {
		    color = PowerColor.White;
	    }
	    // Only the preview counters change here, so num and the sprite are left as they are.
	    if (this.use.numPreview.Value > 0)
	    {
		    this.use.numPreview.Value--;
		    for (int i = 0; i < args[0]; i++)
		    {
			    CreatePowerPreview(Singleton<BattleManager>.Instance().round, color);
		    }
	    }
	    if (this.use.numPreview.Value <= 0)
	    {
		    this.use.oncePreview.Value = false;
		    this.use.numPreview.Value = 0;
	    }
    }
}
