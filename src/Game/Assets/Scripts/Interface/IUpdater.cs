/*
 * Contract requiring a single parameterless void method named OnUpdater from implementers.
 */
using UnityEngine;

public interface IUpdater
{
    void OnUpdater();

}
