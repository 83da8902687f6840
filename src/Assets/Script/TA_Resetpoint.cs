/*
 * On process init, sets the resetPoint flag, removes event 2360 from the event pool and refreshes
 * the reset point on the inventory core panel when that panel exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TA_Resetpoint : TalentSkill , IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.resetPoint = true;
        Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(2360);
        var inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (inventoryPanel != null)
        {
            inventoryPanel.corePanel.RefreshResetPoint();
        }
    }
}
