using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationAddonCrop.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationAddonCrop : UserControl
{
    public CameraOperationAddonCrop()
    {
        // Creates the output lists and crop slider declared in XAML.
        InitializeComponent();
    }

    private CameraOperationAddonCropViewModel ViewModel => (CameraOperationAddonCropViewModel)DataContext;

    /// <summary>
    /// Only a choice the user makes is sent: the lists are rebuilt, and their selection reset,
    /// whenever the camera reports.
    /// </summary>
    private void OutputSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var list = (ComboBox)sender;
        if (list.IsDropDownOpen || list.IsKeyboardFocusWithin)
        {
            Run((string)list.Tag == "1" ? ViewModel.OnOutput1SelectionChanged : ViewModel.OnOutput2SelectionChanged, (OutputSourceCrop?)list.SelectedValue);
        }
    }

    private void SliderMouseDown(object sender, MouseButtonEventArgs e)
    {
        Run(ViewModel.OnStartMouseMoveSlider, null);
    }

    /// <summary>
    /// The view model reads the slider's value, so the binding hands it over first.
    /// </summary>
    private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        BindingOperations.GetBindingExpression(CropScaleSlider, Slider.ValueProperty)?.UpdateSource();
        Run(ViewModel.OnCropScaleCurrentValueChanging, null);
    }

    private void SliderMouseUp(object sender, MouseButtonEventArgs e)
    {
        Run(ViewModel.OnCropScaleCurrentValueChanged, CropScaleSlider.Value);
    }

    private static void Run(ICommand command, object? parameter)
    {
        if (command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
}
