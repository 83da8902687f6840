/*
 * Ten directions, Null 0 to RightDown 9; None is an alias of Null.
 */
using UnityEngine;

public enum ShadowDir
{
    Null,Center,Left,Right,Up,Down,LeftUp,LeftDown,RightUp,RightDown,None = Null
}
