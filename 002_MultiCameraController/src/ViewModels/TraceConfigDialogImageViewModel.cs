/*
 * Runs a trace configuration dialog that shows one controlled camera's video frame and turns
 * clicks and drags on that frame into Redux store actions. The constructor subscribes to the
 * dialog event and starts a 65 ms timer. The timer keeps pushing Image and VideoStatus to the view
 * and rebuilds the metadata overlay. The WindowLoaded command picks the camera and then subscribes
 * to three slices of the store, whose changes feed StateChanged, VideoStateChanged and
 * InfoStateChanged; these copy values into fields, slider properties and the shared Camera object.
 * Mouse commands read that state, convert positions to the camera's relative range and dispatch
 * actions, and the dialog event tears subscriptions and timer down.
 */
using MultiCameraController.Actions;
using Prism.Events;
using Prism.Mvvm;
using Prism.Commands;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Linq;
using Redux;
using System;
using MultiCameraController.Models.States;
using MultiCameraController.Models;
using System.Windows.Threading;
using System.Windows;
using MultiCameraController.ViewModels;
using MultiCameraController.Interactions;
using System.Reactive.Linq;
using System.Drawing;
using MultiCameraController.Interactions;
using MultiCameraController.Components;
using MultiCameraController.Views;

namespace MultiCameraController.ViewModels
{
    public class TraceConfigDialogImageViewModel : BindableBase
    {
        /// <summary>
        /// Size of the touch-focus frame. DrawTouchFocusFrame uses the same value both as the frame
        /// size passed into the coordinate conversion and as the size of the figure it draws.
        /// </summary>
        const int TouchFocusFrameWidth = 50;
        const int TouchFocusFrameHeight = 50;
        private readonly IStore<State> _store;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Token from the dialog-event subscription; OnDialogClosed needs it to unsubscribe.
        /// </summary>
        private readonly SubscriptionToken _token;
        /// <summary>
        /// Store subscriptions created by WindowLoaded and disposed by OnDialogClosed; they stay
        /// null until the window has loaded.
        /// </summary>
        private IDisposable _appliUnsubscriber;
        private IDisposable _videoUnsubscriber;
        private IDisposable _infoUnsubscriber;
        private DelegateCommand _windowLoaded;
        private DelegateCommand<ClickedInfo> _onMouseUp;
        /// <summary>
        /// Backing field for the controlled camera's MAC address. UpdateSelectedCamera writes it
        /// directly and raises the change itself.
        /// </summary>
        private string _selectedMacAddress;
        private DelegateCommand<ActualSize> _onImageSizeChanged;
        /// <summary>
        /// Ticks on the dispatcher of the thread that builds the view model, roughly fifteen times
        /// a second. Each tick re-raises Image and VideoStatus and rebuilds the overlay, so setters
        /// elsewhere can skip notification.
        /// </summary>
        private readonly DispatcherTimer _drawingTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(65) };
        private DelegateCommand<MouseUpInfo> _onDragMouseUp;
        private DelegateCommand<MouseDownInfo> _onDragMouseDown;
        private DelegateCommand<MouseSizeChangeInfo> _onDragMouseSizeChange;
        /// <summary>
        /// The single display model that every overlay, crop and slider-visibility update writes
        /// to. When the camera changes, UpdateSelectedCameraCropMode resets its crop data rather
        /// than creating a new instance.
        /// </summary>
        private MonitoredCamera _camera = new MonitoredCamera();
        /// <summary>
        /// Recomputed on each timer tick from the selected camera's focus mode, and false when that
        /// camera has no information entry. The Focus and FocusGuide click branches read it.
        /// </summary>
        private bool _isAutoFocus = true;
        /// <summary>
        /// Set from TraceConfigClickMode in the store. It chooses what a click on the image does
        /// and which overlay the timer draws.
        /// </summary>
        private ClickImageMode _clickImageMode = ClickImageMode.Off;

        /// <summary>
        /// In manual-focus Focus mode, a click draws the touch frame at once only when the hardware
        /// name equals one of these names and the firmware string compares at or below the matching
        /// version string below. Otherwise the frame appears only when the camera reports a
        /// FocusFrame.
        /// </summary>
        private string _c70_HardwareName = "EOS C70";
        private string _c300_HardwareName = "EOS C300 Mark III";
        private string _c500_HardwareName = "EOS C500 Mark II";
        private string _touchAFViewVersion_C70 = "1.0.7";
        private string _touchAFViewVersion_C300MK3 = "1.0.6";
        private string _touchAFViewVersion_C500MK2 = "1.0.8";


        public TraceConfigDialogImageViewModel(
            IStore<State> store,
            IEventAggregator eventAggregator)
        {
            _store = store;
            _eventAggregator = eventAggregator;

            // Any published TraceConfigDialogEvent is handled as the dialog closing, whatever its
            // payload.
            _token = _eventAggregator.GetEvent<PubSubEvent<TraceConfigDialogEvent>>().Subscribe(OnDialogClosed);

            // The timer starts here, before WindowLoaded, while SelectedMacAddress is still null.
            // A tick then finds no information entry, so it only clears the overlay and re-raises
            // the two properties.
            _drawingTimer.Tick += (s, e) =>
            {
                Draw();
                UpdateMetaDataRectangles();
            };
            _drawingTimer.Start();
        }

        /// <summary>
        /// Image and the pan, tilt and zoom values are plain auto properties without change
        /// notification. Draw, called by the timer, and UpdateSlider raise PropertyChanged for
        /// them.
        /// </summary>
        public BitmapImage Image { get; set; }
        public int Tilt { get; set; }
        public int TiltMax { get; set; }
        public int TiltMin { get; set; }
        public int Pan { get; set; }
        public int PanMax { get; set; }
        public int PanMin { get; set; }
        public int Zoom { get; set; }
        public int ZoomMax { get; set; }
        public int ZoomMin { get; set; }
        public VideoStatus VideoStatus { get; set; }
        public string SelectedMacAddress
        {
            get => _selectedMacAddress;
            set => SetProperty(ref _selectedMacAddress, value);
        }
        public MonitoredCamera Camera
        {
            get => _camera;
            set => SetProperty(ref _camera, value);
        }
        /// <summary>
        /// Commands are created on first access and cached, so the view binds the same instance on
        /// every get.
        /// </summary>
        public DelegateCommand<ActualSize> OnImageSizeChanged
        {
            get =>
                _onImageSizeChanged ?? (_onImageSizeChanged = new DelegateCommand<ActualSize>(ChangeListItemSize));
        }
        public DelegateCommand WindowLoaded =>
            _windowLoaded ?? (_windowLoaded = new DelegateCommand(() =>
            {
                // Current values are loaded before subscribing. DistinctUntilChanged compares each
                // sub-state with the previous one, so a dispatch that leaves a sub-state equal
                // does not reach its handler.
                UpdateSelectedCamera();
                UpdateSlider();

                _appliUnsubscriber = _store
                    .DistinctUntilChanged(state => state.ApplicationState)
                    .Subscribe(_ =>
                    {
                        StateChanged();
                    });

                _videoUnsubscriber = _store
                    .DistinctUntilChanged(state => state.VideoState)
                    .Subscribe(_ =>
                    {
                        VideoStateChanged();
                    });

                _infoUnsubscriber = _store
                    .DistinctUntilChanged(state => state.InformationState)
                    .Subscribe(_ =>
                    {
                        InfoStateChanged();
                    });
            }));
        public DelegateCommand<ClickedInfo> OnMouseUp =>
            _onMouseUp ?? (_onMouseUp = new DelegateCommand<ClickedInfo>(info =>
            {
                // A click on a camera with no information entry is ignored in every mode.
                var informationDictionary = _store.GetState().InformationState.CameraInformationTable;
                if (informationDictionary.TryGetValue(info.MacAddress, out CameraInformation camInfo))
                {
                    // Image is the bitmap last picked up from the video state. It is null whenever
                    // the camera is not fetching, and then the size is empty.
                    System.Windows.Size viewSize = Image is null ? System.Windows.Size.Empty : new System.Windows.Size(Image.Width, Image.Height);
                    // Every handled mode returns after its work; a mode not listed does nothing.
                    switch (_clickImageMode)
                    {
                        case ClickImageMode.Off:
                            // Without a frame there is no image to place the click on.
                            if (viewSize.IsEmpty)
                            {
                                return;
                            }

                            // The action carries both the frame's pixel size and the size of the
                            // area clicked, together with the current raw pan, tilt and zoom as
                            // text. The position stays in the clicked area's coordinates.
                            _store.Dispatch(
                            new CameraImageClickedAction
                            {
                                Position = info.Position,
                                ImageSize = viewSize,
                                ImageAreaSize = info.ImageSize,
                                MacAddress = info.MacAddress,
                                PanBase = camInfo.Pan.Entity.RawValue.ToString(),
                                TiltBase = camInfo.Tilt.Entity.RawValue.ToString(),
                                ZoomBase = camInfo.Zoom.Entity.RawValue.ToString(),
                            });
                            return;
                        case ClickImageMode.Focus:
                            // With auto focus a click toggles tracking: it stops tracking if the
                            // camera is tracking, otherwise it starts tracking at the clicked
                            // point.
                            if (_isAutoFocus)
                            {
                                DispatchFocusTrackingClickedAction(Camera.IsFocusTracking , info);
                            }
                            else
                            {
                                // Manual focus clears old touch figures and sets IsTouchFocus
                                // before dispatching. DrawTouchFocusFrame draws only while
                                // IsTouchFocus is true, both here and when UpdateTouchFocusFrame
                                // later reacts to a reported frame.
                                Camera.ClearTouchFocusDraw();
                                Camera.IsTouchFocus = true;
                                DispatchTouchFocusClickedAction(info);

                                if (informationDictionary.TryGetValue(info.MacAddress, out CameraInformation newInfo))
                                {
                                    if ((newInfo.HardwareName.Entity == _c70_HardwareName && _touchAFViewVersion_C70.CompareTo(newInfo.FirmwareVersion.Entity) >= 0) ||
                                    (newInfo.HardwareName.Entity == _c300_HardwareName && _touchAFViewVersion_C300MK3.CompareTo(newInfo.FirmwareVersion.Entity) >= 0) ||
                                    (newInfo.HardwareName.Entity == _c500_HardwareName && _touchAFViewVersion_C500MK2.CompareTo(newInfo.FirmwareVersion.Entity) >= 0))
                                    { 
                                        FocusFrame focusframe = new FocusFrame();
                                        // The cast applies to the position before multiplying, and
                                        // the division is integer. For example, a click at x 480.7
                                        // in an area 960 wide gives 480 * RelativeRange / 960,
                                        // which is half the range rounded down.
                                        focusframe.XPosition = (int)info.Position.X * Crop.RelativeRange / (int)info.ImageSize.Width;
                                        focusframe.YPosition = (int)info.Position.Y * Crop.RelativeRange / (int)info.ImageSize.Height;
                                        focusframe.Width = TouchFocusFrameWidth;
                                        focusframe.Height = TouchFocusFrameHeight;
                                        DrawTouchFocusFrame(focusframe);
                                    }
                                }
                            }
                            return;
                        case ClickImageMode.Crop:
                            // The click moves a crop only when that crop is both the selected
                            // target and visible; otherwise nothing is dispatched.
                            if ((Camera.CurrentCropOperation.SelectedTargetCrop == TargetCrop.Crop1 && Camera.CurrentCropOperation.IsVisibleCrop1) ||
                                (Camera.CurrentCropOperation.SelectedTargetCrop == TargetCrop.Crop2 && Camera.CurrentCropOperation.IsVisibleCrop2))
                            {
                                // Positions are converted against the display size recorded by
                                // ChangeListItemSize, not against the ImageSize carried with the
                                // click.
                                int xPosition = (int)Crop.ToRelative(info.Position.X, Camera.ImageDisplayWidth);
                                int yPosition = (int)Crop.ToRelative(info.Position.Y, Camera.ImageDisplayHeight);
                                _store.Dispatch(
                                new CropPositionChangeAction
                                {
                                    MacAddress = info.MacAddress,
                                    SelectedTargetCrop = Camera.CurrentCropOperation.SelectedTargetCrop,
                                    CenterX = xPosition,
                                    CenterY = yPosition
                                });
                            }
                            return;
                        case ClickImageMode.FocusGuide:
                            // Focus-guide clicks are sent only in manual focus.
                            if (!_isAutoFocus)
                            {
                                DispatchFocusGuideClickedAction(info);
                            }
                            return;
                    }
                }
            }));
        public DelegateCommand<MouseUpInfo> OnDragMouseUp =>
            _onDragMouseUp ?? (_onDragMouseUp = new DelegateCommand<MouseUpInfo>(info =>
            {
                // Camera is read once into a local, so the null check and the later calls use the
                // same instance.
                var area = Camera;
                if (area == null)
                {
                    return;
                }

                // Only move and size-change drags on Crop1 or Crop2 dispatch anything; any other
                // mode or target ends silently.
                if (info.CurrentCropDragMode == CropDragMode.CropMove)
                {
                    if (info.CurrentTargetCrop == TargetCrop.Crop1 || info.CurrentTargetCrop == TargetCrop.Crop2)
                    {
                        int x;
                        int y;
                        // The in-progress figure is converted to relative values before it is
                        // replaced. The replacement clears the drag preview for that crop, so
                        // reversing the order would send an empty figure.
                        if (info.CurrentTargetCrop == TargetCrop.Crop1)
                        {
                            (x, y, _, _) = ToRelativeRect(area.ChangingCrop1Figure);
                            area.ChangingCrop1Figure = new CropFigure();
                        }
                        else
                        {
                            (x, y, _, _) = ToRelativeRect(area.ChangingCrop2Figure);
                            area.ChangingCrop2Figure = new CropFigure();
                        }
                        _store.Dispatch(
                            new CropPositionChangeAction
                            {
                                MacAddress = info.MacAddress,
                                SelectedTargetCrop = info.CurrentTargetCrop,
                                CenterX = x,
                                CenterY = y
                            });
                    }
                }
                else if (info.CurrentCropDragMode == CropDragMode.CropSizeChange)
                {
                    if (info.CurrentTargetCrop == TargetCrop.Crop1 || info.CurrentTargetCrop == TargetCrop.Crop2)
                    {
                        int x;
                        int y;
                        int width;
                        // A size change also sends the width; the height returned by the
                        // conversion is dropped.
                        if (info.CurrentTargetCrop == TargetCrop.Crop1)
                        {
                            (x, y, width, _) = ToRelativeRect(area.ChangingCrop1Figure);
                            area.ChangingCrop1Figure = new CropFigure();
                        }
                        else
                        {
                            (x, y, width, _) = ToRelativeRect(area.ChangingCrop2Figure);
                            area.ChangingCrop2Figure = new CropFigure();
                        }
                        _store.Dispatch(
                            new CropChangeAction
                            {
                                MacAddress = info.MacAddress,
                                SelectedTargetCrop = info.CurrentTargetCrop,
                                CenterX = x,
                                CenterY = y,
                                Width = width
                            });
                    }
                }

            }));
        public DelegateCommand<MouseDownInfo> OnDragMouseDown =>
            _onDragMouseDown ?? (_onDragMouseDown = new DelegateCommand<MouseDownInfo>(info =>
            {
                var area = Camera;
                if (area == null)
                {
                    return;
                }
                // The crop is selected in the store before Camera starts its drag, so the store's
                // selected target matches the crop being dragged.
                _store.Dispatch(
                    new TargetCropButtonClickedAction
                    {
                        MacAddress = info.MacAddress,
                        SelectedTargetCrop = info.CurrentTargetCrop,
                    });
                area.DragMouseDown(info);

            }));
        public DelegateCommand<MouseSizeChangeInfo> OnDragMouseSizeChange =>
            _onDragMouseSizeChange ?? (_onDragMouseSizeChange = new DelegateCommand<MouseSizeChangeInfo>(info =>
            {
                var area = Camera;
                if (area == null)
                {
                    return;
                }
                // Camera updates the changing figure first, and the scale dispatched is then read
                // back from it for the dragged crop.
                area.DragMouseSizeChange(info);
                _store.Dispatch(
                    new CropSizeChangeOperationAction
                    {
                        Scale = area.GetCropScale(info.CurrentTargetCrop),
                    });
            }));

        /// <summary>
        /// Converts the click into the camera's relative range in the same way as the other click
        /// dispatchers. ImageSize here is the size of the area clicked.
        /// </summary>
        private void DispatchTouchFocusClickedAction(ClickedInfo clickedInfo)
        {
            _store.Dispatch(
            new TouchFocusClickedAction
            {
                MacAddress = clickedInfo.MacAddress,
                        
                XPosition = (int)clickedInfo.Position.X * Crop.RelativeRange / (int)clickedInfo.ImageSize.Width,
                YPosition = (int)clickedInfo.Position.Y * Crop.RelativeRange / (int)clickedInfo.ImageSize.Height
            });
        }
        private void DispatchFocusGuideClickedAction(ClickedInfo clickedInfo)
        {
            _store.Dispatch(
            new FocusGuideClickedAction
            {
                MacAddress = clickedInfo.MacAddress,

                XPosition = (int)clickedInfo.Position.X * Crop.RelativeRange / (int)clickedInfo.ImageSize.Width,
                YPosition = (int)clickedInfo.Position.Y * Crop.RelativeRange / (int)clickedInfo.ImageSize.Height
            });
        }
        /// <summary>
        /// GroupList must hold exactly one selected group, or Single throws. Each controlled camera
        /// in that group runs the body, so when there are several, the last one listed ends up
        /// selected.
        /// </summary>
        private void UpdateSelectedCamera()
                {
                    _store.GetState().ApplicationState.GroupList.Entity.Single(c => c.IsSelected).GroupCameraList.ForEach(g =>
                    {
                        if (g.DoesControl)
                        {
                            // Image is cleared first. If the video list has no entry for this
                            // camera, or its state is not mapped, no frame of the previously
                            // selected camera remains.
                            Image = null;
                            _selectedMacAddress = g.MacAddress;
                            UpdateIsFocusTracking(_selectedMacAddress);
                            UpdateIsVisibleSlider(_selectedMacAddress);
                            // Focus tracking and slider flags are set first, then video, then crop
                            // state. The crop step wipes Camera's crop data and reloads it for the
                            // new MAC address.
                            UpdateCameraImage(_store.GetState().VideoState.ImageList.Entity);
                            UpdateSelectedCameraCropMode(_selectedMacAddress);
                            Draw();
                            // The backing field was written directly, so the change is raised here
                            // by hand.
                            RaisePropertyChanged(nameof(SelectedMacAddress));
                        }
                    });
                }

                private void UpdateIsFocusTracking(string macAddress)
                {
                    var informationDictionary = _store.GetState().InformationState.CameraInformationTable;
                    // For a MAC address without an information entry, the previous tracking flag
                    // stays.
                    if (informationDictionary.TryGetValue(macAddress, out CameraInformation info))
                    {
                        Camera.IsFocusTracking = info.IsFocusTracking.Entity;
                    }
                }
        private void UpdateSelectedCameraCropMode(string selectedMacAddress)
        {
            // Every crop figure, the operation and the original crop list are replaced with empty
            // ones, so nothing from the previous camera survives. UpdateClickImageModeCropMode
            // then refills them from the store.
            Camera.MacAddress = selectedMacAddress;
            Camera.Crop1Figure = new CropFigure();
            Camera.Crop2Figure = new CropFigure();
            Camera.ChangingCrop1Figure = new CropFigure();
            Camera.ChangingCrop2Figure = new CropFigure();
            Camera.CurrentCropOperation = new CropOperation();
            Camera.CropListOriginal = new Dictionary<int, Crop>();
            UpdateClickImageModeCropMode();
        }
        private void UpdateClickImageModeCropMode()
        {
            var informationDictionary = _store.GetState().InformationState.CameraInformationTable;
            if (informationDictionary.TryGetValue(Camera.MacAddress, out CameraInformation info))
            {
                // Crop mode can be enabled only when some output offers a crop choice besides
                // Overview. Without an information entry, both crop flags are false.
                Camera.IsEnableCropMode = CanSelectAnyOutputCrop(info.OutputSourceCropSelectableItemsList.Entity);
                Camera.IsSupportCrop = info.CanUseCrop.Entity;
            }
            else
            {
                Camera.IsEnableCropMode = false;
                Camera.IsSupportCrop = false;
            }
            // IsSelectCropMode depends only on the click mode. It is recomputed here whenever the
            // click mode or the camera changes.
            if (_clickImageMode == ClickImageMode.Crop)
            {
                Camera.IsSelectCropMode = true;
            }
            else
            {
                Camera.IsSelectCropMode = false;
            }
            ConfirmCrop(Camera);
        }
        private void ConfirmCrop(MonitoredCamera area)
        {
            // Unlike ApplyChangeCropOperationList, this also refreshes crop visibility and the
            // crop list. The operation is taken from the current state by MAC address and applied
            // only when an information entry exists as well.
            area.UpdateVisibleCrop();
            var state = _store.GetState();
            CropOperation? op = state.ApplicationState.CropOperationList.Entity.FirstOrDefault(c => c.MacAddress == area.MacAddress);
            var dictionary = state.InformationState.CameraInformationTable;
            if (op != null && dictionary.TryGetValue(area.MacAddress, out CameraInformation info))
            {
                area.UpdateCropOperation(op, info);
                area.UpdateCrop(info.CropList.Entity);
            }
        }
        private void UpdateIsVisibleSlider(string macAddress)
        {
            var informationDictionary = _store.GetState().InformationState.CameraInformationTable;
            if (informationDictionary.TryGetValue(macAddress, out CameraInformation info))
            {
                Camera.IsVisiblePanSlider = info.CanUsePanSlider.Entity;
                Camera.IsVisibleTiltSlider = info.CanUseTiltSlider.Entity;
                Camera.IsVisibleZoomSlider = info.CanUseZoomSlider.Entity;
            }
        }
        private void Draw()
        {
            // Raising the notifications makes the view re-read the bound Image and VideoStatus;
            // the timer calls this on every tick.
            RaisePropertyChanged(nameof(VideoStatus));
            RaisePropertyChanged(nameof(Image));
        }
        private void UpdateCameraImage(List<Video> imageList)
        {
            // Every entry with the selected MAC address is mapped. SwitchIdle shows as
            // SwitchStandby, only Fetching keeps a frame, and a state not listed leaves Image and
            // VideoStatus as they were.
            imageList.ForEach(i =>
            {
                if (i.MacAddress == _selectedMacAddress)
                {
                    if (i.State == FetchState.Fetching)
                    {
                        Image = i.Image;
                        VideoStatus = VideoStatus.Video;
                    }
                    else if (i.State == FetchState.Unconnected)
                    {
                        Image = null;
                        VideoStatus = VideoStatus.Unconnected;
                    }
                    else if (i.State == FetchState.Standby)
                    {
                        Image = null;
                        VideoStatus = VideoStatus.Standby;
                    }
                    else if (i.State == FetchState.SwitchStandby)
                    {
                        Image = null;
                        VideoStatus = VideoStatus.SwitchStandby;
                    }
                    else if (i.State == FetchState.SwitchIdle)
                    {
                        Image = null;
                        VideoStatus = VideoStatus.SwitchStandby;
                    }
                    else if (i.State == FetchState.Connecting)
                    {
                        Image = null;
                        VideoStatus = VideoStatus.Connecting;
                    }
                }
            });
        }
        private void UpdateSlider()
        {
            var informationDictionary = _store.GetState().InformationState.CameraInformationTable;

            // The nine values are plain auto properties, so each needs its own notification.
            // Nothing changes when the camera has no information entry.
            if (informationDictionary.TryGetValue(_selectedMacAddress, out CameraInformation info))
            {
                (PanMin, PanMax, Pan) = DivideRangeLimitedInt(info.Pan.Entity);
                (TiltMin, TiltMax, Tilt) = DivideRangeLimitedInt(info.Tilt.Entity);
                (ZoomMin, ZoomMax, Zoom) = DivideRangeLimitedInt(info.Zoom.Entity);
                RaisePropertyChanged(nameof(Pan));
                RaisePropertyChanged(nameof(PanMax));
                RaisePropertyChanged(nameof(PanMin));
                RaisePropertyChanged(nameof(Tilt));
                RaisePropertyChanged(nameof(TiltMax));
                RaisePropertyChanged(nameof(TiltMin));
                RaisePropertyChanged(nameof(Zoom));
                RaisePropertyChanged(nameof(ZoomMax));
                RaisePropertyChanged(nameof(ZoomMin));
            }
        }
        /// <summary>
        /// Returns a tuple so UpdateSlider can deconstruct min, max and current value in one
        /// assignment.
        /// </summary>
        private (int min, int max, int value) DivideRangeLimitedInt(RangeLimitedInt src)
        {
            return (src.Min, src.Max, src.Value);
        }

        private void StateChanged()
        {
            var applicationState = _store.GetState().ApplicationState;
            // These two branches exclude each other. When GroupList and TraceConfigClickMode
            // change in the same state, only the camera is reselected and _clickImageMode keeps
            // its previous value.
            if (applicationState.GroupList.IsChanged)
            {
                UpdateSelectedCamera();
                UpdateSlider();
            }
            else if (applicationState.TraceConfigClickMode.IsChanged)
            {
                _clickImageMode = applicationState.TraceConfigClickMode.Entity;
                UpdateClickImageModeCropMode();
            }

            // Crop operations and slider changes are checked on every application-state change,
            // regardless of which branch above ran.
            if (applicationState.CropOperationList.IsChanged)
            {
                ApplyChangeCropOperationList(applicationState.CropOperationList);
            }
            if (applicationState.CurrentCropSliderOperation.IsChanged)
            {
                ApplyChangeCropScale(applicationState.CurrentCropSliderOperation.Entity);
            }
        }

        private void ApplyChangeCropOperationList(DetectChanged<List<CropOperation>> cropOperationList)
        {
            var area = Camera;
            // Only the operation for the camera shown is applied; entries for other cameras are
            // ignored.
            CropOperation? op = cropOperationList.Entity.FirstOrDefault(c => c.MacAddress == area.MacAddress);
            var state = _store.GetState();
            var dictionary = state.InformationState.CameraInformationTable;
            if (op != null && dictionary.TryGetValue(area.MacAddress, out CameraInformation info))
            {
                area.UpdateCropOperation(op, info);
            }
        }
        private void ApplyChangeCropScale(CropSliderOperation op)
        {
            var area = Camera;
            // While the slider moves, only the preview scale changes. Once IsChanging is false,
            // the changing figure is committed as a CropChangeAction and cleared, just like a
            // size-change drag.
            if (op.IsChanging)
            {
                area.UpdateCropScale(op);
            }
            else
            {
                if (op.SelectedTargetCrop == TargetCrop.Crop1 || op.SelectedTargetCrop == TargetCrop.Crop2)
                {
                    int x;
                    int y;
                    int width;
                    if (op.SelectedTargetCrop == TargetCrop.Crop1)
                    {
                        (x, y, width, _) = ToRelativeRect(area.ChangingCrop1Figure);
                        area.ChangingCrop1Figure = new CropFigure();
                    }
                    else
                    {
                        (x, y, width, _) = ToRelativeRect(area.ChangingCrop2Figure);
                        area.ChangingCrop2Figure = new CropFigure();
                    }
                    _store.Dispatch(
                        new CropChangeAction
                        {
                            MacAddress = area.MacAddress,
                            SelectedTargetCrop = op.SelectedTargetCrop,
                            CenterX = x,
                            CenterY = y,
                            Width = width
                        });
                }
            }
        }
        private void VideoStateChanged()
        {
            var imageList = _store.GetState().VideoState.ImageList;
            if (imageList.IsChanged)
            {
                // Initial and Restored changes are ignored, so only ValueChanged updates the
                // frame; UpdateSelectedCamera reads the list on load instead.
                switch (imageList.ChangeType)
                {
                    case ChangeType.Initial:
                    case ChangeType.Restored:
                        break;
                    case ChangeType.ValueChanged:
                        UpdateCameraImage(imageList.Entity);
                        break;
                }
            }
        }

                    private void InfoStateChanged()
                    {
                        var informationDictionary = _store.GetState().InformationState.CameraInformationTable;

                        // Each flag is checked on its own, so one information change can update
                        // sliders, tracking, visibility and crops together.
                        if (informationDictionary.TryGetValue(_selectedMacAddress, out CameraInformation info))
                        {
                            if (info.Pan.IsChanged || info.Tilt.IsChanged || info.Zoom.IsChanged)
                            {
                                UpdateSlider();
                            }
                            if (info.IsFocusTracking.IsChanged)
                            {
                                Camera.IsFocusTracking = info.IsFocusTracking.Entity;
                            }
                            // Switching to auto focus removes any touch-focus figure drawn in
                            // manual mode.
                            if (info.Focus.IsChanged && info.Focus.Entity.FocusMode == Focus.Mode.Auto)
                            {
                                Camera.ClearTouchFocusDraw();
                            }
                            if (info.CanUsePanSlider.IsChanged)
                            {
                                Camera.IsVisiblePanSlider = info.CanUsePanSlider.Entity;
                            }
                            if (info.CanUseTiltSlider.IsChanged)
                            {
                                Camera.IsVisibleTiltSlider = info.CanUseTiltSlider.Entity;
                            }
                            if (info.CanUseZoomSlider.IsChanged)
                            {
                                Camera.IsVisibleZoomSlider = info.CanUseZoomSlider.Entity;
                            }
                            if (info.OutputSourceCropSelectableItemsList.IsChanged)
                            {
                                Camera.IsEnableCropMode = CanSelectAnyOutputCrop(info.OutputSourceCropSelectableItemsList.Entity);
                                Camera.UpdateVisibleCrop();
                            }
                            if (info.CanUseCrop.IsChanged || info.CropList.IsChanged)
                            {
                                Camera.IsSupportCrop = info.CanUseCrop.Entity;
                                Camera.UpdateVisibleCrop();
                                Camera.UpdateCrop(info.CropList.Entity);
                            }
                        }

                        // This is checked over every camera's information, not only the selected
                        // one. UpdateTouchFocusFrame then redraws from all controlled cameras.
                        if (informationDictionary.Any(s => s.Value.FocusFrame.IsChanged))
                        {
                            UpdateTouchFocusFrame();
                        }
                    }
        private void ChangeListItemSize(ActualSize size)
        {
            // Sizes are truncated first, so a width or height below 1, such as 0.6, is ignored and
            // the previous display size is kept.
            if (((int)size.Width > 0) && ((int)size.Height > 0))
            {
                Camera.ImageDisplayWidth = (int)size.Width;
                Camera.ImageDisplayHeight = (int)size.Height;
            }
        }
        private bool CanSelectAnyOutputCrop(Dictionary<int, List<OutputSourceCrop>> outputSourceCropSelectableItemsList)
        {
            if (outputSourceCropSelectableItemsList == null || outputSourceCropSelectableItemsList.Count == 0)
            {
                return false;
            }
            // This equals asking whether any list is selectable. For example, lists [Overview] and
            // [] give false; adding a list [Overview, another item] gives true.
            return !outputSourceCropSelectableItemsList.Values.All(i => !IsSelectableOutputSourceCrop(i));
        }
        internal static bool IsSelectableOutputSourceCrop(List<OutputSourceCrop> outputList)
        {
            // An empty list, or one holding only Overview, offers no choice. Any other content
            // counts as selectable, including a list with Overview twice.
            if (outputList.Count == 0)
            {
                return false;
            }
            if (outputList.Count == 1 && outputList.First() == OutputSourceCrop.Overview)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// This runs on every timer tick. If no entry matches SelectedMacAddress, SingleOrDefault
        /// gives a null camInfo and nothing is drawn. All markers are cleared and set to their
        /// neutral values first, so a tick that draws nothing leaves nothing shown.
        /// </summary>
        private void UpdateMetaDataRectangles()
        {
           CameraInformation? camInfo = _store.GetState().InformationState.CameraInformationTable.
                SingleOrDefault(c => c.Key == SelectedMacAddress).Value;
            // The nullable comparison is false when camInfo is null, so an unknown camera is
            // treated as not in auto focus.
            _isAutoFocus = camInfo?.Focus.Entity.FocusMode == Focus.Mode.Auto;
            
            //現在のインスタンスを前画面から遷移するたびに新規に作る面倒を避けるため前回の情報を消去する
            Camera.MetaDataRectangles.Clear();
            Camera.MetaDataRectangleMainTarget.Clear();
            Camera.MetaDataRectangleFocusTracking.Clear();
            Camera.MetaDataRectangleEye.Clear();
            Camera.MetaDataRectanglesSmall.Clear();
            Camera.MetaDataRectangleMainTargetSmall.Clear();
            Camera.MetaDataRectangleFocusTrackingSmall.Clear();
            Camera.MetaDataRectangleEyeSmall.Clear();

            // Point strings are collapsed to a single point at the origin and rotations to zero,
            // so guide and triangles show nothing until a guide entry below sets them.
            Camera.FocusGuidePoints = "0,0";
            Camera.FocusGuideShadowPoints = "0,0";

            Camera.UpTrianglPoints = "0,0";
            Camera.DownTrianglPoints = "0,0";
            Camera.TrianglColor = "White";
            Camera.TrianglAngleRotateCenterX = 0;
            Camera.TrianglAngleRotateCenterY = 0;
            Camera.UpTrianglAngle = 0;
            Camera.UpTrianglAngleReverse = 0;
            Camera.DownTrianglAngle = 0;
            Camera.DownTrianglAngleReverse = 0;

            Camera.IsVisibleMainFaceCatchSwitchIcon = false;

            var metaDataState = _store.GetState().MetaDataState;
            // Detection rectangles are drawn only with auto focus, Focus click mode and live
            // video. The focus guide is drawn only with manual focus, FocusGuide click mode and
            // live video. In every other case the cleared values above remain.
            if ( camInfo?.Focus.Entity.FocusMode == Focus.Mode.Auto
                && metaDataState.MetaDataTable.TryGetValue(SelectedMacAddress, out MetaDataInfo newInfo)
                && this.VideoStatus == VideoStatus.Video
                && _clickImageMode == ClickImageMode.Focus
            )
            {
                if (newInfo.MetaData.Entity?.DetectObjects != null)
                {
                    Camera.AddMetaDataDetectObjectsForTraceConfig(newInfo.MetaData.Entity.DetectObjects, 
                                                                    camInfo.IsFocusTracking.Entity,
                                                                    camInfo.CanUseFocusTarget.Entity,
                                                                    Camera.ImageDisplayWidth,
                                                                    Camera.ImageDisplayHeight
                                                                    );

                }
            }
            else if(camInfo?.Focus.Entity.FocusMode == Focus.Mode.Manual
                && metaDataState.MetaDataTable.TryGetValue(SelectedMacAddress, out MetaDataInfo guideInfo)
                && this.VideoStatus == VideoStatus.Video
                && _clickImageMode == ClickImageMode.FocusGuide)
            {
                // Only entries with Status true are drawn. The rotation center is written by each
                // one, so when there are several, the last entry decides it.
                guideInfo.MetaData.Entity?.FGuideObjects?.ForEach(d =>
                {
                    if (d.Status == true)
                    {
                        //4kのメタ―情報を基準にした矩形座標を、HD画面の座標に変換
                        var (x, y, rectWidth, rectHeight) = Camera.CalculateRectangleCoordinateFromMetaData(
                                                                                    d.RectanglCoordinate.XPosition,
                                                                                    d.RectanglCoordinate.YPosition,
                                                                                    d.RectanglCoordinate.Width,
                                                                                    d.RectanglCoordinate.Height,
                                                                                    Camera.ImageDisplayWidth,
                                                                                    Camera.ImageDisplayHeight);
                        Camera.SetFocusGuideFrameItem(x, y, rectWidth, rectHeight);

                        var triangleTopPoint = Camera.CalculateTriangleTopPointFromMetaData(
                                                                    d.RectanglCoordinate.XPosition, 
                                                                    d.RectanglCoordinate.YPosition,
                                                                    d.RectanglCoordinate.Width,
                                                                    d.RectanglCoordinate.Height,
                                                                    Camera.ImageDisplayWidth,
                                                                    Camera.ImageDisplayHeight);
                        var rectangleTopPoint = Camera.CalculateRectTopPointFromMetaData(
                                                                    d.RectanglCoordinate.XPosition,
                                                                    d.RectanglCoordinate.YPosition,
                                                                    d.RectanglCoordinate.Width,
                                                                    d.RectanglCoordinate.Height,
                                                                    Camera.ImageDisplayWidth,
                                                                    Camera.ImageDisplayHeight);
                        // The rotation center sits horizontally at the middle of the rectangle and
                        // vertically at y plus the value CalculateHeight60 derives from the
                        // rectangle width.
                        Camera.TrianglAngleRotateCenterX = x + (rectWidth / 2);
                        int height60 = Camera.CalculateHeight60(rectWidth);
                        Camera.TrianglAngleRotateCenterY = y + height60;

                        // Unknown uses the rectangle's top point, while OutFocus and Focus use the
                        // triangle's top point; only OutFocus also passes the direction. Any other
                        // level adds no marker.
                        switch (d.Level)
                        {
                            case MetaData.DirectionLevel.Unknown:
                                Camera.SetFocusGuideUnknownItem(rectangleTopPoint,
                                                                d.Angle,
                                                                y, rectHeight
                                                                );
                                break;
                            case MetaData.DirectionLevel.OutFocus:
                                Camera.SetFocusGuideOutFocusItem(triangleTopPoint,
                                                                d.Angle,
                                                                d.Dir,
                                                                y, rectHeight
                                                                );
                                break;
                            case MetaData.DirectionLevel.Focus:
                                Camera.SetFocusGuideFocusItem(triangleTopPoint,
                                                                d.Angle,
                                                                y,
                                                                rectHeight);
                                break;
                            default:
                                break;
                        }
                    }
                });
            }
        }

        private void OnDialogClosed(TraceConfigDialogEvent e)
        {
            // The dialog event is unsubscribed first, then the three store subscriptions are
            // disposed and the timer is stopped. After that, no store change or tick reaches this
            // view model.
            _eventAggregator.GetEvent<PubSubEvent<TraceConfigDialogEvent>>().Unsubscribe(_token);
            _appliUnsubscriber.Dispose();
            _videoUnsubscriber.Dispose();
            _infoUnsubscriber.Dispose();
            _drawingTimer.Stop();
        }

        private void UpdateTouchFocusFrame()
        {
            // Takes all controlled cameras of the single selected group, not only
            // SelectedMacAddress, and every frame is drawn on the same Camera.
            List<string> MacAddressList = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).
                GroupCameraList.Where(i => i.DoesControl == true).Select(g => g.MacAddress).
                ToList();

            if (MacAddressList.Count() > 0)
            {
                MacAddressList.ForEach(i =>
                {
                    var informationDictionary = _store.GetState().InformationState.CameraInformationTable;
                    if (informationDictionary.TryGetValue(i, out CameraInformation info))
                    {
                        // A frame at 0,0 is treated as no frame and skipped.
                        if (info.FocusFrame.Entity.XPosition != 0 || info.FocusFrame.Entity.YPosition != 0)
                        {
                            FocusFrame focusframe = new FocusFrame();
                            focusframe.XPosition = info.FocusFrame.Entity.XPosition;
                            focusframe.YPosition = info.FocusFrame.Entity.YPosition;
                            focusframe.Width = TouchFocusFrameWidth;
                            focusframe.Height = TouchFocusFrameHeight;
                            DrawTouchFocusFrame(focusframe);
                        }
                    }
                });
            }
        }
        private void DrawTouchFocusFrame(FocusFrame focusframe)
        {
            // Frames are drawn only after a manual touch-focus click has set IsTouchFocus.
            if (Camera.IsTouchFocus)
            {
                Camera?.UpdateTargetCoordinate(focusframe.XPosition, focusframe.YPosition);
                // The relative target is converted to display coordinates, and the figure is
                // shifted back by half its size so it is centered there. If the conversion yields
                // 300,200, the 50 by 50 frame starts at 275,175.
                var (xLower, yLower, _, _) = Camera.CalculateRectangleCoordinateFromMetaData(Camera.TargetCoordinate.X, Camera.TargetCoordinate.Y,
                                                                                                focusframe.Width, focusframe.Height, Camera.ImageDisplayWidth,
                                                                                                Camera.ImageDisplayHeight);
                Camera?.TouchFocusFigure.Add(new FocusFigure(xLower - focusframe.Width / 2, yLower - focusframe.Height / 2, focusframe.Width, focusframe.Height));
                Camera?.StartTouchFocusDraw();
            }
        }
        private void DispatchFocusTrackingClickedAction(bool isFocusTracking, ClickedInfo clickedInfo)
        {
            // A click while tracking stops tracking wherever it lands; only a click while not
            // tracking uses the position.
            if (isFocusTracking)
            {
                _store.Dispatch(
                new StopFocusTrackingClickedAction
                {
                    MacAddress = clickedInfo.MacAddress
                });
            }
            else
            {
                // FaceCatch is the default. When the camera lists PeopleCatch, the sub mode
                // selected for that camera is used instead. hasPeopleCatch is null when the clicked
                // camera has no information entry, and then .Value throws.
                FocusDetectState detectmode = FocusDetectState.FaceCatch;
                KeyValuePair<string, CameraInformation> informationEntry = _store.GetState().InformationState.CameraInformationTable.SingleOrDefault(c => c.Key == clickedInfo.MacAddress);
                bool? hasPeopleCatch = informationEntry.Value?.FocusDetectList.Entity.Contains(FocusDetectState.PeopleCatch);
                if (hasPeopleCatch.Value)
                {
                    // CameraList must hold exactly one camera with this MAC address, or Single
                    // throws.
                    Camera camera = _store.GetState().ApplicationState.CameraList.Entity.Single(c => c.MacAddress == clickedInfo.MacAddress);
                    detectmode = camera.FocusSubModeSelected;
                }
                _store.Dispatch(
                new StartFocusTrackingClickedAction
                {
                    MacAddress = clickedInfo.MacAddress,
                    XPosition = (int)clickedInfo.Position.X * Crop.RelativeRange / (int)clickedInfo.ImageSize.Width,
                    YPosition = (int)clickedInfo.Position.Y * Crop.RelativeRange / (int)clickedInfo.ImageSize.Height,
                    FocusDetectMode = detectmode
                });
            }
        }
        /// <summary>
        /// Uses the current display size, so the figure has to be in the same display pixels that
        /// ChangeListItemSize recorded.
        /// </summary>
        private (int left, int top, int width, int height) ToRelativeRect(CropFigure cropFigure)
        {
            return Crop.ToRelativeRect(cropFigure.Left,
                                        cropFigure.Top,
                                        cropFigure.Width,
                                        cropFigure.Height,
                                        Camera.ImageDisplayWidth,
                                        Camera.ImageDisplayHeight
                                        );
        }
    }
}
