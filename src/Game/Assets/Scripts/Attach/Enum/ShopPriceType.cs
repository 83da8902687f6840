/*
 * Price kinds Normal 0, Steal 1, Hp 2, Refit 3, by declaration order.
 */
using UnityEngine;

public enum ShopPriceType
{
    Normal,Steal,Hp,Refit
}
