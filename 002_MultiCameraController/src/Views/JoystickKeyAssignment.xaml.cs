using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MultiCameraController.ViewModels;
using MultiCameraController.ViewModels.JoystickKeyAssignment;

namespace MultiCameraController.Views;

/// <summary>
/// The view of JoystickKeyAssignmentViewModel: device type, custom layout, the assignment rows
/// and the live joystick monitor. The user's handling of a row is reported to the row.
/// </summary>
public partial class JoystickKeyAssignment : UserControl
{
    public JoystickKeyAssignment()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A device type the user picked goes to the view model's command; a selection the view
    /// model set itself does not.
    /// </summary>
    private void DeviceTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = (ComboBox)sender;
        if (comboBox.IsDropDownOpen || comboBox.IsKeyboardFocusWithin)
        {
            ((JoystickKeyAssignmentViewModel)DataContext).OnDeviceTypeChanged.Execute(((JoystickKeyAssignmentViewModel)DataContext).SelectedDeviceType);
        }
    }

    private void AssignmentSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = (ComboBox)sender;
        if ((comboBox.IsDropDownOpen || comboBox.IsKeyboardFocusWithin) && comboBox.DataContext is ObservableFunctionJoystickKeyAssignment assignment)
        {
            assignment.NotifyFunctionSettingChanged();
        }
    }

    private void AssignmentFocusChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (((FrameworkElement)sender).DataContext is ObservableFunctionJoystickKeyAssignment assignment)
        {
            if ((bool)e.NewValue)
            {
                assignment.NotifyGotFocus();
            }
            else
            {
                assignment.NotifyLostFocus();
            }
        }
    }

    /// <summary>
    /// Escape cancels the row's pending error; Backspace deletes the row's input.
    /// </summary>
    private void AssignmentKeyDown(object sender, KeyEventArgs e)
    {
        if (((FrameworkElement)sender).DataContext is ObservableFunctionJoystickKeyAssignment assignment)
        {
            if (e.Key == Key.Escape)
            {
                assignment.NotifyKeyDownCancelError();
                e.Handled = true;
            }
            else if (e.Key == Key.Back)
            {
                assignment.NotifyKeyDownDeleteKey();
                e.Handled = true;
            }
        }
    }
}
