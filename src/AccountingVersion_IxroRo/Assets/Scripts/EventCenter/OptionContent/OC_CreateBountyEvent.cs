/// <summary>
/// 创建一个击杀赏金并记录在当前运行状态下，请在事件内使用此创建<br/>
/// 建议顺序：经过一些适应→创建→遭遇战<br/>
/// 参数：[0]赏金id 注意按序号ID与命运事件命运判定DegreeOfCanPassOfficialBounty对应
/// </summary>
public class OC_CreateBountyEvent : OptionContent
{
    public override void Do()
    {
        // Only args[0], the bounty id, is passed on; any further arguments are ignored.
        Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(args[0]);
    }
}
