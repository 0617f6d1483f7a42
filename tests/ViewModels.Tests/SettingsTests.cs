/*
 * Drives the settings base class through a subclass that exposes its protected helpers and counts
 * SettingsChanged, checking that an edit dirties the page with one event, that saving clears it
 * without another, how the filter lists combine, and that quiet regions keep the page clean while
 * listeners still hear changes.
 */
using System;
using SolleRa.WpfModule.Controls.ViewModels;
using Xunit;

namespace ViewModels.Tests;

public class SettingsTests
{
    /// <summary>A caller's settings page, as the library expects it to be derived.</summary>
    private sealed class TestSettings : BaseSettingsViewModel
    {
        private int _a;
        private int _b;
        public int Changes;

        public TestSettings() => SettingsChanged += (_, _) => Changes++;

        public int A { get => _a; set => SetProperty(ref _a, value); }
        public int B { get => _b; set => SetProperty(ref _b, value); }

        public void Save() => ClearDirty();
        public void Filter(string[]? white, string[]? black) => ConfigureChangedPropertyFilter(white, black);
        public void Quiet(Action action) => RunWithoutDirty(action);
        public void Unnotified(Action action) => RunWithoutChangeNotification(action);
    }

    [Fact]
    public void Edit_MarksDirtyOnce_AndSaveClearsIt()
    {
        var vm = new TestSettings();
        vm.A = 1;
        Assert.True(vm.HasUnsavedChanges);
        Assert.Equal(1, vm.Changes);

        vm.Save();
        Assert.False(vm.HasUnsavedChanges);
        Assert.Equal(1, vm.Changes);
    }

    [Fact]
    public void Filter_BlackListFirst_WhiteListExcludesOthers()
    {
        var vm = new TestSettings();
        // B is on both lists; the black list must win, leaving the page clean.
        vm.Filter(new[] { "A", "B" }, new[] { "B" });
        vm.B = 1;
        Assert.False(vm.HasUnsavedChanges);

        vm.Filter(new[] { "A" }, null);
        vm.B = 2;
        Assert.False(vm.HasUnsavedChanges);
        vm.A = 1;
        Assert.True(vm.HasUnsavedChanges);
    }

    [Fact]
    public void QuietRegions_NestAndStillNotifyListeners()
    {
        var vm = new TestSettings();
        vm.Quiet(() =>
        {
            // Ending this inner region must not end the outer one, so setting A still leaves the
            // page clean.
            vm.Quiet(() => { });
            vm.A = 1;
        });
        Assert.False(vm.HasUnsavedChanges);

        var heard = ControlsTests.Listen(vm);
        // Listeners hear B, yet the page stays clean and Changes stays zero.
        vm.Unnotified(() => vm.B = 1);
        Assert.Equal(new[] { "B" }, heard);
        Assert.False(vm.HasUnsavedChanges);
        Assert.Equal(0, vm.Changes);

        vm.A = 2;
        Assert.True(vm.HasUnsavedChanges);
    }
}
