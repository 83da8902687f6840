/*
 * Four display sides numbered by order: left 0, right 1, up 2, down 3.
 */
using UnityEngine;

public enum ShowDir
{
    left,right,up,down
}
