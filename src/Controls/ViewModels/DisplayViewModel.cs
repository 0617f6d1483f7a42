using CommunityToolkit.Mvvm.ComponentModel;

namespace Controls.ViewModels;

/// <summary>
/// 通用展示 ViewModel，用于 ValueDisplay 及相关显示控件
/// 支持 Key / Label / Value / Unit / Icon / SubLabel 属性
/// </summary>
public partial class DisplayViewModel : ObservableObject
{
    [ObservableProperty]
    private string _key = string.Empty;

    [ObservableProperty]
    private string _label = string.Empty;

    [ObservableProperty]
    private string _icon = string.Empty;

    [ObservableProperty]
    private string _subLabel = string.Empty;

    [ObservableProperty]
    private string _unit = string.Empty;

    /// <summary>
    /// Shows "-" until a real value is assigned, while every other field here starts empty rather
    /// than null.
    /// </summary>
    [ObservableProperty]
    private string _value = "-";
}
