/*
 * When this treasure is added, finds the current pilot's talent whose data ID equals args[0]. It
 * then grants a fixed item chosen by that talent's level and by the ship type. Shield and Exchange
 * ships each have their own six-entry table for levels 0 to 5. Any other level or ship type grants
 * nothing, and the item IDs and counts are fixed in the code.
 */
using MoonFramework;

public class TS_TrdComboPart : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            // The loop does not stop at the first match, so if several talents share the ID
            // args[0], each of them grants its item.
            for (int i = 0; i < Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.Count; i++)
            {
                var talentSkill = Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills[i];
                if (talentSkill.dataTalent.ID == args[0])
                {
                    // The level is read from count.Value at the moment of adding. For example,
                    // level 2 adds one item 12806 on a Shield ship and two of item 22003 on an
                    // Exchange ship.
                    int level = talentSkill.count.Value;
                    if (shipData.shipType == ShipType.Shield)
                    {
                        if (level==0)
                        {
                            Singleton<ItemManager>.Instance().AddItem(11015, 1);
                        }
                        else if (level==1)
                        {
                            Singleton<ItemManager>.Instance().AddItem(12007, 1);
                        }
                        else if (level==2)
                        {
                            Singleton<ItemManager>.Instance().AddItem(12806, 1);
                        }
                        else if (level==3)
                        {
                            Singleton<ItemManager>.Instance().AddItem(13006, 1);
                        }
                        else if (level==4)
                        {
                            Singleton<ItemManager>.Instance().AddItem(15003, 1);
                        }
                        else if (level==5)
                        {
                            Singleton<ItemManager>.Instance().AddItem(14805, 1);
                        }
                    }
                    else if (shipData.shipType == ShipType.Exchange)
                    {
                        // In the Exchange table, levels 1, 2 and 4 grant two copies, and the other
                        // levels grant one.
                        if (level==0)
                        {
                            Singleton<ItemManager>.Instance().AddItem(23804, 1);
                        }
                        else if (level==1)
                        {
                            Singleton<ItemManager>.Instance().AddItem(21846, 2);
                        }
                        else if (level==2)
                        {
                            Singleton<ItemManager>.Instance().AddItem(22003, 2);
                        }
                        else if (level==3)
                        {
                            Singleton<ItemManager>.Instance().AddItem(21020, 1);
                        }
                        else if (level==4)
                        {
                            Singleton<ItemManager>.Instance().AddItem(22018, 2);
                        }
                        else if (level==5)
                        {
                            Singleton<ItemManager>.Instance().AddItem(21816, 1);
                        }
                    }
                }
            }
           
        }
    }
}
