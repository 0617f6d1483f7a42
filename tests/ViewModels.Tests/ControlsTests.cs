using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Controls.ViewModels;
using Xunit;
using WpfModuleDisplay = SolleRa.WpfModule.Controls.ViewModels.DisplayViewModel;

namespace ViewModels.Tests;

public class ControlsTests
{
    private static List<string?> Listen(INotifyPropertyChanged vm)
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
    public void CreateSample_StartsWithFullFlatWindow()
    {
        var vm = MachineCardViewModel.CreateSample();
        Assert.Equal(Enumerable.Repeat(180.0, 20), vm.ChartData);
        Assert.Equal(MachineStatus.Inspecting, vm.Status);
        Assert.Equal("AUTO-TEST-001", vm.PartNumber);
        Assert.True(vm.ShowChart);
    }
}
