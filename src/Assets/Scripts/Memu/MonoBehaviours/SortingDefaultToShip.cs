/*
 * Stores two editable strings, ori and to, and declares no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingDefaultToShip : MonoBehaviour
{
public string ori = "Default";
public string to = "Ship";
}
