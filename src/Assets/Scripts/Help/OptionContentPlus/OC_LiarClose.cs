/*
 * Fires the pilot event named by pilotmono_ plus 10037 with -1, the same value OC_LiarRandomItem
 * sends for a coin reward.
 */
using UnityEngine;

public class OC_LiarClose : OptionContent
{ 
    public override void Do()
    {
        Singleton<EventCenter>.Instance().EventTrigger(EventName.pilotmono_ + 10037.ToString(), -1);
    }
}
