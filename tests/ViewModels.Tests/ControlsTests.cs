/*
 * Tests the two display view models and the machine card through Listen, which records each
 * announced property name in order, checking the dash before a value, a single Value notice, the
 * twenty-point chart window and the sample's start state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Controls.ViewModels;
using Xunit;
using WpfModuleDisplay = SolleRa.WpfModule.Controls.ViewModels.DisplayViewModel;

namespace ViewModels.Tests;

public class ControlsTests
{
    /// <summary>
    /// The list keeps filling while the view model lives, so tests read it after acting;
    /// SettingsTests reuses it.
    /// </summary>
    internal static List<string?> Listen(INotifyPropertyChanged vm)
    {
        var heard = new List<string?>();
        vm.PropertyChanged += (_, e) => heard.Add(e.PropertyName);
        return heard;
    }

    [Fact]
    public void DisplayValue_ShowsDashUntilSet_AndNotifies()
    {
        var vm = new DisplayViewModel();
        var heard = Listen(vm);
        Assert.Equal("-", vm.Value);
        vm.Value = "12.5";
        Assert.Equal(new[] { "Value" }, heard);
    }

    [Fact]
    public void WpfModuleDisplayValue_ShowsDashUntilSet_AndNotifies()
    {
        var vm = new WpfModuleDisplay();
        var heard = Listen(vm);
        Assert.Equal("-", vm.Value);
        vm.Value = "12.5";
        Assert.Equal(new[] { "Value" }, heard);
    }

    [Fact]
    public void AddChartPoint_KeepsNewestTwenty_AndTellsShowChart()
    {
        var vm = new MachineCardViewModel();
        bool? lastShowChart = null;
        // lastShowChart only changes when ShowChart is announced, so it stays null if no notice
        // comes.
        vm.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(vm.ShowChart)) lastShowChart = vm.ShowChart; };
        vm.AddChartPoint(181);
        Assert.True(lastShowChart);

        // 181 plus points 2 to 21 make 21; the oldest, 181, must drop, leaving 2 through 21.
        for (var i = 2; i <= 21; i++) vm.AddChartPoint(i);
        Assert.Equal(Enumerable.Range(2, 20).Select(i => (double)i), vm.ChartData);

        vm.IsChartVisible = false;
        Assert.False(lastShowChart);
    }

    [Fact]
    public void CreateSample_StartsWithFullFlatWindow()
    {
        var vm = MachineCardViewModel.CreateSample();
        Assert.Equal(Enumerable.Repeat(180.0, 20), vm.ChartData);
        Assert.Equal(MachineStatus.Inspecting, vm.Status);
        Assert.Equal("AUTO-TEST-001", vm.PartNumber);
        Assert.True(vm.ShowChart);
    }
}
