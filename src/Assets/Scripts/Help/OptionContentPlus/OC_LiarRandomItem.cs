/*
 * Offers one reward from a weighted table. A roll picks an index, which is stored under key 520 so
 * later inits and Do reuse it. Indexes 0–17 map to a fixed unit ID and level, and higher indexes
 * map to star coins. Do grants the reward and fires the 10037 pilot event with the unit id, or -1
 * for coins.
 */
using UnityEngine;
using Utils;

public class OC_LiarRandomItem : OptionContent
{
    UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        // Cleared on each init so a coin index, which never builds a unit, cannot inherit one from
        // an earlier call.
        unitData = null;

        //已经随机过信息
        int index = GetDicValue(520);
        // -1 means nothing has been rolled yet. A stored index is reused, so reopening shows the
        // same reward.
        if(index == -1)
        {
            index = RandomIndex();
        }
        ReplaceOrderAndSignItemInfoWithIndex(index, ref des);
    }

    /// <summary>
    /// Maps a 0–100 roll onto cumulative thresholds; each band's width is its index's share. For
    /// example, 60.0 passes 58.5 but not 61.5, giving index 11. Widths run from 1 for indexes 12
    /// and 13 to 10 for index 5, and everything from 80 up goes to coins.
    /// </summary>
    int RandomIndex()
    {
        float result = UtilsClass.RandomRange(0.0f, 100.0f);
        int index = 0;
        if (result < 7.0f)
        {
            index = 0;
        }
        else if (result < 14.0f) //7
        {
            index = 1;
        }
        else if (result < 22.0f) //8
        {
            index = 2;
        }
        else if (result < 23.5) //1.5
        {
            index = 3;
        }
        else if (result < 26.5) //3
        {
            index = 4;
        }
        else if (result < 36.5)
        {
            index = 5;
        }
        else if (result < 43.5)
        {
            index = 6;
        }
        else if (result < 50.5)
        {
            index = 7;
        }
        else if (result < 55.5)
        {
            index = 8;
        }
        else if (result < 57.0f)
        {
            index = 9;
        }
        else if (result < 58.5f)
        {
            index = 10;
        }
        else if (result < 61.5f)
        {
            index = 11;
        }
        else if (result < 62.5f)
        {
            index = 12;
        }
        else if (result < 63.5f)
        {
            index = 13;
        }
        else if (result < 70.5f)
        {
            index = 14;
        }
        else if (result < 72.5f)
        {
            index = 15;
        }
        else if (result < 75.5f)
        {
            index = 16;
        }
        else if (result < 80.0f)
        {
            index = 17;
        }
        else
        {
            //金币
            int random = UtilsClass.RandomRange(1, 10);
            // A second roll of 4 gives index 22, which is later decoded back to 4 coins by
            // subtracting 18.
            index = 18 + random;
        }
        // Storing the index lets Do reread it from key 520, so the reward matches what init
        // showed.
        SetDicValue(520, index);
        return index;
    }

    /// <summary>
    /// Several IDs appear twice at different levels, such as 80001 and 80005 at levels 1 and 2. Any
    /// index outside 0–17 leaves _id at 0 and is read as coins.
    /// </summary>
    void ReplaceOrderAndSignItemInfoWithIndex(int index, ref string des)
    {
        if (index == -1)
        {
            return;
        }
        int _id = 0;
        int _lv = 1;
        if (index == 0)
        {
            _id = 80001;
            _lv = 1;
        }
        else if (index == 1)
        {
            _id = 80001;
            _lv = 2;
        }
        else if (index == 2)
        {
            _id = 80811;
            _lv = 2;
        }
        else if (index == 3)
        {
            _id = 80813;
            _lv = 2;
        }
        else if (index == 4)
        {
            _id = 80814;
            _lv = 2;
        }
        else if (index == 5)
        {
            _id = 80004;
            _lv = 1;
        }
        else if (index == 6)
        {
            _id = 80005;
            _lv = 1;
        }
        else if (index == 7)
        {
            _id = 80005;
            _lv = 2;
        }
        else if (index == 8)
        {
            _id = 80006;
            _lv = 1;
        }
        else if (index == 9)
        {
            _id = 80815;
            _lv = 1;
        }
        else if (index == 10)
        {
            _id = 80816;
            _lv = 1;
        }
        else if (index == 11)
        {
            _id = 80007;
            _lv = 2;
        }
        else if (index == 12)
        {
            _id = 80817;
            _lv = 2;
        }
        else if (index == 13)
        {
            _id = 80818;
            _lv = 1;
        }
        else if (index == 14)
        {
            _id = 80008;
            _lv = 1;
        }
        else if (index == 15)
        {
            _id = 80009;
            _lv = 1;
        }
        else if (index == 16)
        {
            _id = 80812;
            _lv = 2;
        }
        else if (index == 17)
        {
            _id = 80820;
            _lv = 1;
        }

        // An _id of 0 means no unit is built and the coin branch below runs.
        if(_id != 0)
        {
            unitData = new UnitData(_id, _lv);
        }

        if (unitData != null)
        {
            if (ReplayceOrder(ref des, Lean.Localization.LeanLocalization.GetTranslationText(unitData.GetData().Name),RareColor.GetColorByRare(unitData.GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
            }
        }
        else
        {
            // Index 25 shows 7 coins through the ShopPanel/Price text.
            int starcoin = index - 18;
            ReplayceOrder(ref des, string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ShopPanel/Price"), starcoin));
        }
      


    }
    public override void Do()
    {

        // -1 means no roll happened, so nothing is granted and no event is fired.
        int index = GetDicValue(520);
        if (index == -1)
        {
            return;
        }
       
        // unitData is set only for unit indexes, so its presence picks the branch; the event
        // carries the unit's id.
        if (unitData != null)
        {
            AddNextDesTranslatedRalace(Lean.Localization.LeanLocalization.GetTranslationText(unitData.GetData().Name),
                RareColor.GetColorByRare(unitData.GetData().Rare));
            Singleton<ItemManager>.Instance().AddItem(unitData);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.pilotmono_ + 10037.ToString(), unitData.id);

        }
        else
        {
            // Same decoding as in init: the coin amount is the index minus 18.
            int starcoin = index - 18;
            AddNextDesTranslatedRalace(Lean.Localization.LeanLocalization.GetTranslationText("Event/StarCoin"));
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(starcoin);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.pilotmono_ + 10037.ToString(), -1);
        }
    }
}
