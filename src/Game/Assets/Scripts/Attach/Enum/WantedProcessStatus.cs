/*
 * Normal and NotStart both equal During (0); Win is 1, Lose 2.
 */
using UnityEngine;

public enum WantedProcessStatus
{
    During,Win,Lose,Normal = During,NotStart = During
}
