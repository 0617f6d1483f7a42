/*
 * Backs a machine status card with bindable name, status, part number, error text, MetricItem rows
 * and a rolling series of chart values. AddChartPoint appends to the series, keeps only the 20
 * newest values and raises change notices so ShowChart is re-read. CreateSample builds a preloaded
 * card and starts an endless background loop that pushes a new value, and sometimes a status
 * change, onto the application dispatcher every half second.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Controls.ViewModels;

public partial class MetricItem : ObservableObject
{
    [ObservableProperty] private string _label;
    [ObservableProperty] private string _value = "-";
    [ObservableProperty] private bool _isError;
}

public partial class MachineCardViewModel : ObservableObject
{
    [ObservableProperty] private string _machineName;
    [ObservableProperty] private MachineStatus _status;
    [ObservableProperty] private string _statusText;
    [ObservableProperty] private string _partNumber;
    [ObservableProperty] private string _errorMessage;
    
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowChart))]
    private bool _isChartVisible = true;

    [ObservableProperty]
    private bool _isPartNumberVisible = true;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowChart))]
    private ObservableCollection<double> _chartData;

    // 直接使用 IsChartVisible 作为显示条件
    public bool ShowChart => IsChartVisible && ChartData != null && ChartData.Count > 0;
    
    [ObservableProperty]
    private ObservableCollection<MetricItem> _metrics = new ObservableCollection<MetricItem>();
    
    /// <summary>
    /// True for Inspecting, Success and Failure, computed from Status on each read.
    /// </summary>
    public bool IsInspection => Status == MachineStatus.Inspecting || Status == MachineStatus.Success || Status == MachineStatus.Failure;

    /// <summary>
    /// Keeps a sliding window: with 20 points stored, a 21st brings the count to 21, so the oldest
    /// at index 0 is dropped and 20 remain.
    /// </summary>
    public void AddChartPoint(double value)
    {
        // Assigning through the setter creates the series on first use and already raises
        // ShowChart.
        if (ChartData == null) ChartData = new ObservableCollection<double>();
        ChartData.Add(value);
        if (ChartData.Count > 20)
        {
            ChartData.RemoveAt(0);
        }
        // Raised by hand because Add and RemoveAt change the collection in place without going
        // through the generated setter, which also raises ShowChart.
        OnPropertyChanged(nameof(ChartData)); 
        OnPropertyChanged(nameof(ShowChart));
    }

    public static MachineCardViewModel CreateSample()
    {
        var vm = new MachineCardViewModel
        {
            MachineName = "OP-Test 动态测试机",
            Status = MachineStatus.Inspecting,
            StatusText = "系统自检中...",
            PartNumber = "AUTO-TEST-001",
            IsChartVisible = true 
        };
        
        // 初始化数据
        vm.ChartData = new ObservableCollection<double>();
        // Twenty points at 180 fill the window, so ShowChart is true from the start and each later
        // point slides it.
        for(int i=0; i<20; i++) vm.ChartData.Add(180);

        // 启动简单的模拟线程
        Task.Run(async () =>
        {
            var r = new Random();
            while(true)
            {
                await Task.Delay(500);
                // Next(-10, 10) excludes the upper bound, so values run from 170 to 189.
                var newVal = 180 + r.Next(-10, 10);
                
                // 必须在 UIThread 上执行 UI 更新
                try
                {
                    // Without a running application no point is added and the loop keeps waiting.
                    if (Application.Current?.Dispatcher != null)
                    {
                        // Invoke blocks this loop until the update has run on the UI thread, so
                        // the series is only changed there.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            vm.AddChartPoint(newVal);
                            
                            // 简单模拟状态变化
                            if (r.Next(0, 100) > 95) 
                            {
                                // Reached only when the draw is 96 to 99, about 4 ticks in 100;
                                // any status other than Inspecting goes back to Inspecting.
                                if (vm.Status == MachineStatus.Inspecting)
                                {
                                    vm.Status = MachineStatus.Success;
                                    vm.StatusText = "检测通过";
                                }
                                else
                                {
                                    vm.Status = MachineStatus.Inspecting;
                                    vm.StatusText = "检测中...";
                                }
                            }
                        });
                    }
                }
                catch { } // 忽略设计时错误
            }
        });

        return vm;
    }
}
