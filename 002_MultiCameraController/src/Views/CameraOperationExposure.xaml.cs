using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MultiCameraController.ViewModels;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationExposure.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationExposure : UserControl
{
    /// <summary>
    /// The command a slider's final value goes to (the view model's On...ValueChanged).
    /// </summary>
    public static readonly DependencyProperty ChangedCommandProperty =
        DependencyProperty.RegisterAttached("ChangedCommand", typeof(ICommand), typeof(CameraOperationExposure));

    /// <summary>
    /// The command told while a slider's thumb is dragged (the view model's On...ValueChanging).
    /// </summary>
    public static readonly DependencyProperty ChangingCommandProperty =
        DependencyProperty.RegisterAttached("ChangingCommand", typeof(ICommand), typeof(CameraOperationExposure));

    public CameraOperationExposure()
    {
        // Creates the exposure sliders and shutter mode list from XAML.
        InitializeComponent();
    }

    public static ICommand? GetChangedCommand(DependencyObject element) => (ICommand?)element.GetValue(ChangedCommandProperty);

    public static void SetChangedCommand(DependencyObject element, ICommand? value) => element.SetValue(ChangedCommandProperty, value);

    public static ICommand? GetChangingCommand(DependencyObject element) => (ICommand?)element.GetValue(ChangingCommandProperty);

    public static void SetChangingCommand(DependencyObject element, ICommand? value) => element.SetValue(ChangingCommandProperty, value);

    /// <summary>
    /// The mouse is released on a slider (after a drag or a click on its track): its value is
    /// final and goes to the camera.
    /// </summary>
    private void SliderValueCommitted(object sender, MouseButtonEventArgs e)
    {
        var slider = (Slider)sender;
        Execute(GetChangedCommand(slider), (double?)slider.Value);
    }

    /// <summary>
    /// Only the user's own moves update the live label; values the camera reports move the
    /// slider without the mouse.
    /// </summary>
    private void SliderValueChanging(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        var slider = (Slider)sender;
        if (slider.IsMouseCaptureWithin)
        {
            Execute(GetChangingCommand(slider), null);
        }
    }

    /// <summary>
    /// A mode picked in the open drop-down goes to the camera; a selection the view model sets
    /// from the camera's answer (drop-down closed) does not.
    /// </summary>
    private void ShutterSpeedModeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = (ComboBox)sender;
        if (comboBox.IsDropDownOpen)
        {
            Execute(((CameraOperationExposureViewModel)DataContext).OnShutterSpeedModeSelectionChanged, (ShutterSpeedMode?)comboBox.SelectedValue);
        }
    }

    private static void Execute(ICommand? command, object? parameter)
    {
        if (command?.CanExecute(parameter) == true)
        {
            command.Execute(parameter);
        }
    }
}
