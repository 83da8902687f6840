/*
 * After the base init, passes this option's args to CheckRace.
 */
using UnityEngine;

public class OC_RaceLimit : OptionContent
{
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);

        CheckRace(this.args);
    }
}
