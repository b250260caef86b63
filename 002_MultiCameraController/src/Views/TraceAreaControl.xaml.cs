/*
 * Turns mouse gestures on the two crop frames of the trace area into calls on its
 * TraceConfigDialogImageViewModel. A press on a crop body or its handle starts a drag and records
 * which crop, the start point and the crop's figure. Moves then either reposition the crop by the
 * pointer offset or send the pointer X for resizing, and release ends the drag and reports it. The
 * drag fields are shared by the three handlers, and a move or release while the mode is None does
 * nothing.
 */
using MultiCameraController.Components;
using MultiCameraController.Interactions;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MultiCameraController.Views
{
    /// <summary>
    /// Interaction logic for TraceAreaControl.xaml
    /// </summary>
    public partial class TraceAreaControl : UserControl
    {
        private CropDragMode _dragMode;
        private TargetCrop _dragTarget;
        private Point _dragStart;
        private CropFigure _dragFigure = new();

        public TraceAreaControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if DataContext is set to a different type.
        /// </summary>
        private TraceConfigDialogImageViewModel ViewModel => (TraceConfigDialogImageViewModel)DataContext;

        private void CropMouseDown(object sender, MouseButtonEventArgs e)
        {
            StartDrag(sender, e, CropDragMode.CropMove);
        }

        private void CropHandleMouseDown(object sender, MouseButtonEventArgs e)
        {
            StartDrag(sender, e, CropDragMode.CropSizeChange);
        }

        /// <summary>
        /// A drag holds the mouse until released, so the release is not also a click on the
        /// image.
        /// </summary>
        private void StartDrag(object sender, MouseButtonEventArgs e, CropDragMode mode)
        {
            // A Tag of "2" selects the second crop; any other tag selects the first.
            _dragTarget = (string)((FrameworkElement)sender).Tag == "2" ? TargetCrop.Crop2 : TargetCrop.Crop1;
            _dragMode = mode;
            _dragStart = e.GetPosition(this);
            ViewModel.OnDragMouseDown.Execute(new MouseDownInfo { MacAddress = ViewModel.SelectedMacAddress, CurrentTargetCrop = _dragTarget });
            // Read after the mouse-down command runs, this figure's Left and Top become the fixed
            // origin for every move in the drag.
            _dragFigure = _dragTarget == TargetCrop.Crop2 ? ViewModel.Camera.ChangingCrop2Figure : ViewModel.Camera.ChangingCrop1Figure;
            CaptureMouse();
            e.Handled = true;
        }

        private void AreaMouseMove(object sender, MouseEventArgs e)
        {
            var position = e.GetPosition(this);
            if (_dragMode == CropDragMode.CropMove)
            {
                // The new position is the origin plus the pointer offset; for example, Left 50,
                // start X 100 and pointer X 130 give 80.
                ViewModel.Camera.DragMouseMove(_dragTarget, _dragFigure.Left + position.X - _dragStart.X, _dragFigure.Top + position.Y - _dragStart.Y);
            }
            else if (_dragMode == CropDragMode.CropSizeChange)
            {
                ViewModel.OnDragMouseSizeChange.Execute(new MouseSizeChangeInfo { CurrentTargetCrop = _dragTarget, PositionX = position.X });
            }
        }

        private void AreaMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragMode == CropDragMode.None)
            {
                return;
            }

            var mode = _dragMode;
            // The mode is cleared before capture is released, so events raised during the release
            // find no drag; the saved mode still tells the view model which kind of drag ended.
            _dragMode = CropDragMode.None;
            ReleaseMouseCapture();
            ViewModel.OnDragMouseUp.Execute(new MouseUpInfo { CurrentCropDragMode = mode, CurrentTargetCrop = _dragTarget, MacAddress = ViewModel.SelectedMacAddress });
            e.Handled = true;
        }
    }
}
