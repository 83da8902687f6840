/*
 * Colors None 0, White 1, Blue 2, Purple 3; Empty equals None, Red equals Purple.
 */
using Febucci.UI.Core;
using UnityEngine;
[SerializeField]
public enum PowerColor
{
    None, White, Blue, Purple, Empty = None, Red = Purple
}
