/*
 * Rolls a random power and colour and stores them under keys 2330 and 2331, where the OC_DiceDic
 * options above read them.
 */
using UnityEngine;
using Utils;

public class OC_DiceDic_2330 : OptionContent
{
    public override void Do()
    {
        int power = UtilsClass.RandomRange(1, 7);
        int color = UtilsClass.RandomRange(1, 4);

        SetDicValue(2330, power);   
        SetDicValue(2331, color);
    }
}
