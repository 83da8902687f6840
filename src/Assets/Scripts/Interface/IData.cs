/*
 * Contract whose single method, ReadFromCSV, takes no arguments and returns nothing.
 */
using UnityEngine;

public interface IData
{
    void ReadFromCSV();
}
