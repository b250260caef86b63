using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MultiCameraController.Views;

/// <summary>
/// Joins a slider of the operation panels to its view model's commands: Changing runs while
/// the user moves the slider (only the shown value follows), Changed runs when the user lets go
/// (with the slider's value as parameter), so the camera is set once per move.
/// </summary>
public static class SliderCommands
{
    public static readonly DependencyProperty ChangingProperty = DependencyProperty.RegisterAttached(
        "Changing", typeof(ICommand), typeof(SliderCommands), new PropertyMetadata(null, OnChangingChanged));

    public static readonly DependencyProperty ChangedProperty = DependencyProperty.RegisterAttached(
        "Changed", typeof(ICommand), typeof(SliderCommands), new PropertyMetadata(null, OnChangedChanged));

    public static ICommand? GetChanging(DependencyObject obj) => (ICommand?)obj.GetValue(ChangingProperty);

    public static void SetChanging(DependencyObject obj, ICommand? value) => obj.SetValue(ChangingProperty, value);

    public static ICommand? GetChanged(DependencyObject obj) => (ICommand?)obj.GetValue(ChangedProperty);

    public static void SetChanged(DependencyObject obj, ICommand? value) => obj.SetValue(ChangedProperty, value);

    private static void OnChangingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is Slider slider && e.OldValue == null)
        {
            slider.ValueChanged += (s, _) =>
            {
                // Values the store sets are not the user's move.
                if (slider.IsMouseCaptureWithin)
                {
                    Run(GetChanging(slider), null);
                }
            };
        }
    }

    private static void OnChangedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is Slider slider && e.OldValue == null)
        {
            slider.PreviewMouseLeftButtonUp += (s, _) => Run(GetChanged(slider), slider.Value);
        }
    }

    private static void Run(ICommand? command, object? parameter)
    {
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
}
