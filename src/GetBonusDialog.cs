/// <summary>
/// 领取奖励面板; registered in UIContent, nothing opens it.
/// </summary>
public class GetBonusDialog : BaseDialog<GetBonusDialog>
{
}
