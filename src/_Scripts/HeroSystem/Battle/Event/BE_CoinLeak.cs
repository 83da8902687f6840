/*
 * While the round is below 2, every positive HP loss on the opposing ship is added to a running
 * total. That total is shown in the event panel and paid out as coins. From the player turn init
 * of round 3 on, the event is over.
 */
using Lean.Localization;
using UnityEngine;

public class BE_CoinLeak:BattleEventSkill,IHPDamaged,IPlayerTurnInit
{
    public override  float ShowPanel()
    {
        var t=base.ShowPanel();
        RefreshInfo(string.Format(LeanLocalization.GetTranslationText(dataBattleEvent.ExtraInfo), num.Value));
        return t;
    }

    public void OnHPDamaged(ShipData shipData, DynamicValue<int> value)
    {
        if (BattleManager.Instance().round >= 2)
        {
            return;
        }

        if (shipData == this.shipData)
        {
            return;
        }

        if (value.Value <= 0)
        {
            return;
        }

        // Example: hits of 5 and 7 in round 1 raise num to 12 and add 5 coins, then 7 coins.
        num.Value += value.Value;
        RefreshInfo(string.Format(LeanLocalization.GetTranslationText(dataBattleEvent.ExtraInfo), num.Value));
        WantedManager.Instance().wantedProcess.AddCoin(value.Value);
        Blink();
    }

    public void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value)
    {
       
    }

    public void OnPlayerTurnInit()
    {
        if (BattleManager.Instance().round > 2)
        {
            SetOver();
        }
    }
}
