/*
 * Runs three view models from the console, printing each property change they announce: a display
 * given a value, a machine card fed chart points from the arguments, and a settings page edited
 * then saved.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Controls.ViewModels;
using SolleRa.WpfModule.Controls.ViewModels;
using ControlsDisplay = Controls.ViewModels.DisplayViewModel;

// Listens as a WPF binding would and prints what it hears.
void Listen(string name, INotifyPropertyChanged vm) =>
    vm.PropertyChanged += (_, e) => Console.WriteLine($"  {name}: {e.PropertyName} changed");

var display = new ControlsDisplay { Label = "Temperature", Unit = "°C" };
Listen("display", display);
Console.WriteLine($"display value before: {display.Value}");
display.Value = "42";

var card = new MachineCardViewModel { MachineName = "OP-10", PartNumber = "P-001" };
card.Metrics.Add(new MetricItem { Label = "Cycle", Value = "12 s" });
card.Metrics.Add(new MetricItem { Label = "Yield", Value = "98 %" });
Listen("card", card);
foreach (var arg in args)
{
    // Invariant culture makes "1.5" parse alike on every locale; a non-numeric argument throws and
    // ends the run.
    card.AddChartPoint(double.Parse(arg, CultureInfo.InvariantCulture));
    Console.WriteLine($"window: [{string.Join(", ", card.ChartData)}] ShowChart: {card.ShowChart}");
}

var settings = new ExampleSettings();
var settingsChanged = 0;
// Counted apart from PropertyChanged, so the lines below show the count after the edit and after
// the save.
settings.SettingsChanged += (_, _) => settingsChanged++;
Listen("settings", settings);
settings.Threshold = 5;
Console.WriteLine($"after edit: HasUnsavedChanges {settings.HasUnsavedChanges}, SettingsChanged {settingsChanged}");
settings.Save();
Console.WriteLine($"after save: HasUnsavedChanges {settings.HasUnsavedChanges}, SettingsChanged {settingsChanged}");

// A caller's settings page: one property and a save that clears the dirty mark.
class ExampleSettings : BaseSettingsViewModel
{
    private int _threshold;

    public int Threshold
    {
        get => _threshold;
        set => SetProperty(ref _threshold, value);
    }

    /// <summary>
    /// Save only clears the dirty mark; nothing is written anywhere.
    /// </summary>
    public void Save() => ClearDirty();
}
