/*
 * Declares a treasure skill with no behaviour beyond what the base TreasureSkill provides.
 */
using MoonFramework;
using DG.Tweening;

public class TS_WhiteRoot : TreasureSkill
{
    
}
