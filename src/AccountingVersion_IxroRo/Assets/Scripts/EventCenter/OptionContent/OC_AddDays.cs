/*
 * Adds args[0] days to the wanted process, offered only while the vacation event panel exists and
 * VacationEventPanel.onVacation is true.
 */
using UnityEngine;

/// <summary>
/// 增加剩余航程<br/>
/// arg[0]:增加数量
/// </summary>
public class OC_AddDays : OptionContent
{
    public override bool Check()
    {
        if (Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel) == null)
            return false;
        if (VacationEventPanel.onVacation == true)
            return true;
        return false;
    }
    public override void Do()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddDays(args[0]);
    }
}
