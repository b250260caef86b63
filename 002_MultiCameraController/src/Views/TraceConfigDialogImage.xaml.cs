using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MultiCameraController.Interactions;
using MultiCameraController.ViewModels;

namespace MultiCameraController.Views;

/// <summary>
/// The controlled camera's image in the trace-config dialog, with what is drawn over it; hands
/// its load, size and clicks to <see cref="TraceConfigDialogImageViewModel"/>.
/// </summary>
public partial class TraceConfigDialogImage : UserControl
{
    public TraceConfigDialogImage()
    {
        InitializeComponent();
    }

    private TraceConfigDialogImageViewModel ViewModel => (TraceConfigDialogImageViewModel)DataContext;

    private void ImageLoaded(object sender, RoutedEventArgs e)
    {
        ViewModel.WindowLoaded.Execute();
    }

    private void ImageAreaSizeChanged(object sender, SizeChangedEventArgs e)
    {
        ViewModel.OnImageSizeChanged.Execute(new ActualSize { Width = e.NewSize.Width, Height = e.NewSize.Height });
    }

    /// <summary>
    /// A click counts only on a frame: the view model reads the frame's size.
    /// </summary>
    private void ImageAreaMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (ViewModel.Image != null)
        {
            ViewModel.OnMouseUp.Execute(new ClickedInfo
            {
                MacAddress = ViewModel.SelectedMacAddress,
                Position = e.GetPosition(ImageArea),
                ImageSize = new Size(ImageArea.ActualWidth, ImageArea.ActualHeight),
            });
        }
    }
}
