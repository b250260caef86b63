using System.Windows.Controls;
using System.Windows.Input;

namespace MultiCameraController.Views;

/// <summary>
/// The view of PanTiltDirectionConfigViewModel.
/// </summary>
public partial class PanTiltDirectionConfig : UserControl
{
    public PanTiltDirectionConfig()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A direction the user picked goes to the combo box's command (its Tag); a selection the
    /// view model set itself does not.
    /// </summary>
    private void DirectionSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = (ComboBox)sender;
        if ((comboBox.IsDropDownOpen || comboBox.IsKeyboardFocusWithin) && comboBox.Tag is ICommand command)
        {
            command.Execute(comboBox.SelectedValue);
        }
    }
}
