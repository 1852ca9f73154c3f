/// <summary>
/// What UIManager needs from every registered dialog.
/// </summary>
public interface IBaseDialog
{
    UIDialogType DialogType { get; }

    void Hide();
}
