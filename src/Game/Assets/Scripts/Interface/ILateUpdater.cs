/*
 * Contract requiring a single parameterless void method named OnLateUpdater from implementers.
 */
using UnityEngine;

public interface ILateUpdater
{
    void OnLateUpdater();
}
