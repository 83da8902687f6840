/*
 * Option contents that change the star coins held in WantedManager's wantedProcess. Every
 * overridden Check returns true at once when Define.defineValue.creditCard is set; otherwise it
 * refuses any choice that would take the balance below zero. Most Do methods append the translated
 * star-coin text to the next description, then send a positive delta to AddCoin and anything else
 * to CostCoin with the sign flipped. The variants get the delta from a fixed argument, the
 * inventory size, the current balance, a random range or a doubling price kept in a global
 * dictionary.
 */
using Lean.Localization;
using UnityEngine;
using Utils;

public class OC_StarCoin : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        // args[0] is a signed delta, so a cost is written as a negative number; with 20 coins and
        // args[0] = -30 the sum is -10 and the option is refused.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin + args[0] < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));

        // A delta of zero falls into the else branch and calls CostCoin(0).
        if (args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-args[0]);
        }
    }
}
/// <summary>
/// 根据当前道具数量来改变星币
/// </summary>
public class OC_StarCoinByCurrentInventoryItems : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        // The delta scales with the number of held item units; 4 items and args[0] = -5 give -20,
        // which is checked against the balance the same way Do applies it.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin + Singleton<ItemManager>.Instance().itemUnits.Count * args[0] < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
        int coin = Singleton<ItemManager>.Instance().itemUnits.Count * args[0];
        if (coin > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(coin);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-coin);
        }
    }
}

/// <summary>
/// 加固定星币
/// </summary>
public class OC_StarCoinByRaceLimit : OptionContent
{
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);

        // args[1] goes to CheckRace, while args[0] remains the coin delta used by Check and Do.
        CheckRace(args[1]);
    }

    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin + args[0] < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
        if (args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-args[0]);
        }
    }
}
/// <summary>
/// 星币翻倍
/// </summary>
public class OC_StarCoinDouble : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        // Doubling adds the current balance again, so only a negative balance fails; under
        // creditCard a negative balance reaches Do, where the else branch costs its absolute
        // value.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));

        // The balance is read before it changes; 25 coins become AddCoin(25), which gives 50, and
        // a balance of 0 calls CostCoin(0).
        int coin = Singleton<WantedManager>.Instance().wantedProcess.starCoin;

        if (coin > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(coin);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-coin);
        }
    }
}




/// <summary>
/// 减少固定星币
/// </summary>
public class OC_StarCoinLose : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        // Here args[0] is the amount lost, written as a positive number, so it is subtracted; 20
        // coins with args[0] = 15 leave 5 and the option passes.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin - args[0] < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));


        // The signs are mirrored from OC_StarCoin: args[0] = 15 becomes CostCoin(15), and only a
        // negative args[0] turns into a gain.
        if (-args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(-args[0]);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(args[0]);
        }
    }
}

/// <summary>
/// 添加随机数量星币
/// </summary>
public class OC_StarCoinRandom : OptionContent
{
    public override void Do()
    {
        // The rolled amount is shown in the description even when it is zero or negative, but only
        // a positive amount changes the balance; this class has no affordability check.
        int num = UtilsClass.RandomRange(args[0], args[1]);
        AddNextDesTranslatedRalace(num.ToString());
        if (num > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(num);
        }

    }
}




public class OC_StarCoin_520 : OptionContent
{
    /// <summary>
    /// The price shown and charged for this option instance, fixed during init.
    /// </summary>
    private int cost;
    /// <summary>
    /// The purchase count, mirrored from global dictionary key 520.
    /// </summary>
    private int times;
    public override void OnOptionInit(ref string des)
    {
        times = GetDicValueGlobal(520);
        // -1 is treated as no stored count, so the counter is seeded with 0 and written back.
        if(times == -1)
        {
            times = 0;
            SetDicValueGlobal(520, times);
        }
        
        cost = args[0];
        // The price doubles for each earlier purchase; args[0] = 10 with times = 3 steps through
        // 20, 40 and 80, so cost is 80.
        for(int i=0; i < times; i++)
        {
            cost *= 2;
        }

        // Writes the computed price into placeholder 0 of the option's description.
        ReplayceIndex(0, ref des, cost.ToString());
    }
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin - cost < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        // The count is stored before charging, so the price computed at the next init is double
        // this one, while this charge uses the cost fixed at init.
        times++;
        SetDicValueGlobal(520,times);
        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(cost);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));

    }
}
