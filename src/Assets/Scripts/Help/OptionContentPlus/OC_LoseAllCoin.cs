/*
 * Calls ClearCoin on the current wanted process.
 */
using UnityEngine;

public class OC_LoseAllCoin : OptionContent
{
    public override void Do()
    {
        Singleton<WantedManager>.Instance().wantedProcess.ClearCoin();
    }
}
