/*
 * Adds no members and no event interfaces to TreasureSkill, so it carries only the base behaviour.
 */
using Utils;

public class TS_Null : TreasureSkill
{
    //这个技能不相应任何事件，比如星标技能
}
