/*
 * Usable-object contract pairing OnUse with a separate OnUsePreview method, both parameterless.
 */
using UnityEngine;

public interface IUse
{
    void OnUse();
    void OnUsePreview();
}
