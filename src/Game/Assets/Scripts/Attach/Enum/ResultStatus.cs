/*
 * Outcomes lose 0, win 1, equal 2; order differs from LaserStatus.
 */
using UnityEngine;

public enum ResultStatus 
{
    lose,win,equal
}
