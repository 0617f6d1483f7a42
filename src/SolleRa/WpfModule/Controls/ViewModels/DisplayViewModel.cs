/*
 * Holds one display item's text fields as observable state; the toolkit generator turns each
 * underscored field into a public property that raises PropertyChanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SolleRa.WpfModule.Controls.ViewModels;

/// <summary>
/// 管理單一 Display 顯示項目的狀態
/// </summary>
public partial class DisplayViewModel : ObservableObject
{
    [ObservableProperty]
    private string _icon = string.Empty;

    [ObservableProperty]
    private string _key = string.Empty;

    [ObservableProperty]
    private string _label = string.Empty;

    [ObservableProperty]
    private string _subLabel = string.Empty;

    [ObservableProperty]
    private string _unit = string.Empty;

    /// <summary>
    /// Unlike the other fields, Value starts as "-" rather than empty.
    /// </summary>
    [ObservableProperty]
    private string _value = "-";
}
