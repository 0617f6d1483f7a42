namespace Controls.ViewModels;

/// <summary>
/// 机台状态，由 <see cref="MachineCardViewModel.Status"/> 使用
/// </summary>
public enum MachineStatus
{
    Inspecting,
    Success,
    Failure
}
