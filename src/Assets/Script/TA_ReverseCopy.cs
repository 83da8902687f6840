/*
 * Declares a talent skill with no members beyond its TalentSkill base.
 */
using UnityEngine;

public class TA_ReverseCopy : TalentSkill
{
}
