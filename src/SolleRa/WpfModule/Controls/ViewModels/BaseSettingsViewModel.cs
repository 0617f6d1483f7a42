using System;
using System.Collections.Generic;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SolleRa.WpfModule.Controls.ViewModels;

/// <summary>
/// 設定類 ViewModel 的共用基底，負責 dirty 狀態與 PropertyChanged 欄位過濾。
/// 衍生類可在建構子指定白名單/黑名單。
/// </summary>
public abstract class BaseSettingsViewModel : ObservableObject
{
    private bool _suppressChangeNotification;
    private HashSet<string>? _changedPropertyWhiteList;
    private HashSet<string>? _changedPropertyBlackList;
    private bool _hasUnsavedChanges;

    /// <summary>
    /// 暫停「設定欄位變更 → dirty + SettingsChanged」通知的巢狀計數。
    /// 大於 0 時 <see cref="MarkDirty"/> 直接返回。
    /// </summary>
    private int _suppressDirtyCount;

    /// <summary>
    /// 是否有尚未儲存的欄位異動。<see cref="MarkDirty"/> 時設 true、<see cref="ClearDirty"/> 時設 false；
    /// 容器頁籤會據此顯示「編輯中」標記。
    /// </summary>
    public bool HasUnsavedChanges
    {
        get => _hasUnsavedChanges;
        protected set => SetProperty(ref _hasUnsavedChanges, value);
    }

    /// <summary>
    /// 設定欄位變更通知（由 <see cref="MarkDirty"/> 觸發；<see cref="RunWithoutDirty"/> 區域內不會觸發）。
    /// 容器頁籤監聽此事件更新 dirty。
    /// </summary>
    public event EventHandler? SettingsChanged;

    /// <summary>觸發 <see cref="SettingsChanged"/>。</summary>
    protected void RaiseSettingsChanged() => SettingsChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>把 dirty 標為 true 並通知 container 提示更新；被 <see cref="RunWithoutDirty"/> 遮罩時短路。</summary>
    protected void MarkDirty()
    {
        if (_suppressDirtyCount > 0)
        {
            return;
        }

        // Only the first edit raises PropertyChanged for HasUnsavedChanges; later edits still
        // raise SettingsChanged.
        if (!HasUnsavedChanges)
        {
            HasUnsavedChanges = true;
        }

        RaiseSettingsChanged();
    }

    /// <summary>清除 dirty 狀態（例如儲存成功後由衍生類呼叫）。</summary>
    protected void ClearDirty()
    {
        if (HasUnsavedChanges)
        {
            HasUnsavedChanges = false;
        }
    }

    /// <summary>
    /// 在「dirty 不會被記錄為使用者編輯」的區域內執行 <paramref name="action"/>。
    /// 區域可巢狀，期間 <see cref="MarkDirty"/> 直接返回。
    /// </summary>
    protected void RunWithoutDirty(Action action)
    {
        // A counter rather than a flag, so a nested region ending does not lift the outer one;
        // finally restores it even if the action throws.
        _suppressDirtyCount++;
        try
        {
            action();
        }
        finally
        {
            _suppressDirtyCount--;
        }
    }

    /// <summary>
    /// 設定允許觸發 dirty 的 PropertyChanged 欄位名稱白/黑名單。黑名單先檢查，
    /// 用於把某些由程式自動計算、與「使用者修改」無關的欄位排除掉；
    /// 指定白名單時只有名單內的欄位會觸發 dirty。
    /// </summary>
    protected void ConfigureChangedPropertyFilter(IEnumerable<string>? whiteList = null, IEnumerable<string>? blackList = null)
    {
        // Each call replaces both lists; passing null removes that filter. Ordinal matching is
        // case-sensitive.
        _changedPropertyWhiteList = whiteList == null ? null : new HashSet<string>(whiteList, StringComparer.Ordinal);
        _changedPropertyBlackList = blackList == null ? null : new HashSet<string>(blackList, StringComparer.Ordinal);
    }

    /// <summary>
    /// 執行在 PropertyChanged 通知路徑內「讓衍生類自己反向同步資料欄位」的邏輯時，
    /// 用這個方法確保 dirty 標記不會因為這些反向寫入而被動標髒。
    /// </summary>
    protected void RunWithoutChangeNotification(Action action)
    {
        _suppressChangeNotification = true;
        RunWithoutDirty(() =>
        {
            action();
        });
        _suppressChangeNotification = false;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // Listeners are notified first, so filtered or suppressed names still reach bindings.
        base.OnPropertyChanged(e);

        if (_suppressChangeNotification)
        {
            return;
        }

        var propertyName = e.PropertyName;
        // A null or empty name (all properties changed) never marks dirty, nor does the dirty
        // flag's own change.
        if (string.IsNullOrWhiteSpace(propertyName) || propertyName == nameof(HasUnsavedChanges))
        {
            return;
        }

        // The blacklist is checked first, so a name in both lists is excluded.
        if (_changedPropertyBlackList != null
            && _changedPropertyBlackList.Contains(propertyName))
        {
            return;
        }

        // With a whitelist set, any name outside it is ignored.
        if (_changedPropertyWhiteList != null
            && !_changedPropertyWhiteList.Contains(propertyName))
        {
            return;
        }

        MarkDirty();
    }
}
