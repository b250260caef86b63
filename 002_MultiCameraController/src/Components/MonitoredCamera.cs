using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using MultiCameraController.Interactions;
using MultiCameraController.Models.States;
using Prism.Mvvm;

namespace MultiCameraController.Components;

/// <summary>
/// What is drawn over one camera's image: its crop frames (as the camera has them and while they
/// are being changed), detected subjects, the focus guide and the touch focus frame, all in
/// pixels of the image as displayed (<see cref="ImageDisplayWidth"/> by
/// <see cref="ImageDisplayHeight"/>).
/// </summary>
public class MonitoredCamera : BindableBase
{
    /// <summary>
    /// A detection frame narrower than this many display pixels is drawn as a small mark.
    /// </summary>
    private const int SmallFigureWidth = 24;

    private string _macAddress = string.Empty;
    private bool _isFocusTracking;
    private bool _isTouchFocus;
    private bool _isVisibleTouchFocusFigure;
    private bool _isEnableCropMode;
    private bool _isSupportCrop;
    private bool _isSelectCropMode;
    private bool _isVisiblePanSlider;
    private bool _isVisibleTiltSlider;
    private bool _isVisibleZoomSlider;
    private bool _isVisibleMainFaceCatchSwitchIcon;
    private bool _isVisibleCrop1Figure;
    private bool _isVisibleCrop2Figure;
    private int _imageDisplayWidth;
    private int _imageDisplayHeight;
    private CropOperation _currentCropOperation = new();
    private CropFigure _crop1Figure = new();
    private CropFigure _crop2Figure = new();
    private CropFigure _changingCrop1Figure = new();
    private CropFigure _changingCrop2Figure = new();
    private Dictionary<int, Crop> _cropListOriginal = new();
    private Point _targetCoordinate;
    private string _focusGuidePoints = "0,0";
    private string _focusGuideShadowPoints = "0,0";
    private string _upTrianglPoints = "0,0";
    private string _downTrianglPoints = "0,0";
    private string _trianglColor = "White";
    private int _trianglAngleRotateCenterX;
    private int _trianglAngleRotateCenterY;
    private int _upTrianglAngle;
    private int _upTrianglAngleReverse;
    private int _downTrianglAngle;
    private int _downTrianglAngleReverse;
    private int _focusGuideFrameWidth;

    public string MacAddress { get => _macAddress; set => SetProperty(ref _macAddress, value); }

    public bool IsFocusTracking { get => _isFocusTracking; set => SetProperty(ref _isFocusTracking, value); }

    /// <summary>
    /// A touch focus click was made, so the camera's focus frame is drawn.
    /// </summary>
    public bool IsTouchFocus { get => _isTouchFocus; set => SetProperty(ref _isTouchFocus, value); }

    public bool IsVisibleTouchFocusFigure { get => _isVisibleTouchFocusFigure; set => SetProperty(ref _isVisibleTouchFocusFigure, value); }

    /// <summary>
    /// An output of the camera can show a crop.
    /// </summary>
    public bool IsEnableCropMode { get => _isEnableCropMode; set => SetProperty(ref _isEnableCropMode, value); }

    public bool IsSupportCrop { get => _isSupportCrop; set => SetProperty(ref _isSupportCrop, value); }

    /// <summary>
    /// Clicks and drags on the image change the crops.
    /// </summary>
    public bool IsSelectCropMode { get => _isSelectCropMode; set => SetProperty(ref _isSelectCropMode, value); }

    public bool IsVisiblePanSlider { get => _isVisiblePanSlider; set => SetProperty(ref _isVisiblePanSlider, value); }

    public bool IsVisibleTiltSlider { get => _isVisibleTiltSlider; set => SetProperty(ref _isVisibleTiltSlider, value); }

    public bool IsVisibleZoomSlider { get => _isVisibleZoomSlider; set => SetProperty(ref _isVisibleZoomSlider, value); }

    /// <summary>
    /// Several faces are detected and the camera can switch the one it follows.
    /// </summary>
    public bool IsVisibleMainFaceCatchSwitchIcon { get => _isVisibleMainFaceCatchSwitchIcon; set => SetProperty(ref _isVisibleMainFaceCatchSwitchIcon, value); }

    public bool IsVisibleCrop1Figure { get => _isVisibleCrop1Figure; set => SetProperty(ref _isVisibleCrop1Figure, value); }

    public bool IsVisibleCrop2Figure { get => _isVisibleCrop2Figure; set => SetProperty(ref _isVisibleCrop2Figure, value); }

    /// <summary>
    /// The crop frames follow a change of the display size.
    /// </summary>
    public int ImageDisplayWidth
    {
        get => _imageDisplayWidth;
        set
        {
            if (SetProperty(ref _imageDisplayWidth, value))
            {
                UpdateCrop(CropListOriginal);
            }
        }
    }

    public int ImageDisplayHeight
    {
        get => _imageDisplayHeight;
        set
        {
            if (SetProperty(ref _imageDisplayHeight, value))
            {
                UpdateCrop(CropListOriginal);
            }
        }
    }

    public CropOperation CurrentCropOperation { get => _currentCropOperation; set => SetProperty(ref _currentCropOperation, value); }

    public CropFigure Crop1Figure { get => _crop1Figure; set => SetProperty(ref _crop1Figure, value); }

    public CropFigure Crop2Figure { get => _crop2Figure; set => SetProperty(ref _crop2Figure, value); }

    /// <summary>
    /// Crop 1 while it is being moved or resized; all zero otherwise.
    /// </summary>
    public CropFigure ChangingCrop1Figure { get => _changingCrop1Figure; set => SetProperty(ref _changingCrop1Figure, value); }

    public CropFigure ChangingCrop2Figure { get => _changingCrop2Figure; set => SetProperty(ref _changingCrop2Figure, value); }

    /// <summary>
    /// The crops as the camera reported them.
    /// </summary>
    public Dictionary<int, Crop> CropListOriginal { get => _cropListOriginal; set => SetProperty(ref _cropListOriginal, value); }

    /// <summary>
    /// The touch focus point in metadata coordinates.
    /// </summary>
    public Point TargetCoordinate { get => _targetCoordinate; set => SetProperty(ref _targetCoordinate, value); }

    public ObservableCollection<FocusFigure> TouchFocusFigure { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectangles { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectangleMainTarget { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectangleFocusTracking { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectangleEye { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectanglesSmall { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectangleMainTargetSmall { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectangleFocusTrackingSmall { get; } = new();

    public ObservableCollection<FocusFigure> MetaDataRectangleEyeSmall { get; } = new();

    /// <summary>
    /// The focus guide's frame, as polyline points.
    /// </summary>
    public string FocusGuidePoints { get => _focusGuidePoints; set => SetProperty(ref _focusGuidePoints, value); }

    public string FocusGuideShadowPoints { get => _focusGuideShadowPoints; set => SetProperty(ref _focusGuideShadowPoints, value); }

    /// <summary>
    /// The focus guide's mark pointing up (turn focus near), as polygon points.
    /// </summary>
    public string UpTrianglPoints { get => _upTrianglPoints; set => SetProperty(ref _upTrianglPoints, value); }

    /// <summary>
    /// The focus guide's mark pointing down (turn focus far), as polygon points.
    /// </summary>
    public string DownTrianglPoints { get => _downTrianglPoints; set => SetProperty(ref _downTrianglPoints, value); }

    public string TrianglColor { get => _trianglColor; set => SetProperty(ref _trianglColor, value); }

    /// <summary>
    /// The point the focus guide's marks turn about.
    /// </summary>
    public int TrianglAngleRotateCenterX { get => _trianglAngleRotateCenterX; set => SetProperty(ref _trianglAngleRotateCenterX, value); }

    public int TrianglAngleRotateCenterY { get => _trianglAngleRotateCenterY; set => SetProperty(ref _trianglAngleRotateCenterY, value); }

    /// <summary>
    /// The marks open by the guide's angle, each side of the frame's axis (the Reverse ones
    /// mirror them).
    /// </summary>
    public int UpTrianglAngle { get => _upTrianglAngle; set => SetProperty(ref _upTrianglAngle, value); }

    public int UpTrianglAngleReverse { get => _upTrianglAngleReverse; set => SetProperty(ref _upTrianglAngleReverse, value); }

    public int DownTrianglAngle { get => _downTrianglAngle; set => SetProperty(ref _downTrianglAngle, value); }

    public int DownTrianglAngleReverse { get => _downTrianglAngleReverse; set => SetProperty(ref _downTrianglAngleReverse, value); }

    /// <summary>
    /// Removes the touch focus frame; the next one is drawn after the next touch focus click.
    /// </summary>
    public void ClearTouchFocusDraw()
    {
        TouchFocusFigure.Clear();
        IsVisibleTouchFocusFigure = false;
        IsTouchFocus = false;
    }

    public void StartTouchFocusDraw()
    {
        IsVisibleTouchFocusFigure = true;
    }

    /// <summary>
    /// Sets the touch focus point from a position in 0..10000 of the image.
    /// </summary>
    public void UpdateTargetCoordinate(int x, int y)
    {
        TargetCoordinate = new Point(x * MetaData.Width / Crop.RelativeRange, y * MetaData.Height / Crop.RelativeRange);
    }

    /// <summary>
    /// A crop frame starts being dragged: its changing figure starts where it is.
    /// </summary>
    public void DragMouseDown(MouseDownInfo info)
    {
        SetChangingFigure(info.CurrentTargetCrop, Copy(CropFigureOf(info.CurrentTargetCrop)));
    }

    /// <summary>
    /// A crop frame being dragged moves to that top-left corner.
    /// </summary>
    public void DragMouseMove(TargetCrop target, double left, double top)
    {
        var figure = ChangingFigureOf(target);
        SetChangingFigure(target, new CropFigure { Left = left, Top = top, Width = figure.Width, Height = figure.Height });
    }

    /// <summary>
    /// A crop frame being resized by a corner keeps its centre and takes the corner's distance
    /// from it as half its width, within the crop's own limits.
    /// </summary>
    public void DragMouseSizeChange(MouseSizeChangeInfo info)
    {
        var figure = ChangingFigureOf(info.CurrentTargetCrop);
        if (!CropListOriginal.TryGetValue(CropNumber(info.CurrentTargetCrop), out var crop))
        {
            return;
        }

        var width = Math.Clamp(Math.Abs(info.PositionX - (figure.Left + figure.Width / 2)) * 2,
            ToDisplay(crop.WidthMin, ImageDisplayWidth), ToDisplay(crop.WidthMax, ImageDisplayWidth));
        SetChangingFigure(info.CurrentTargetCrop, Centered(figure.Left + figure.Width / 2, figure.Top + figure.Height / 2, width));
    }

    /// <summary>
    /// The scale (WidthMax / Width) of the crop being changed.
    /// </summary>
    public double GetCropScale(TargetCrop target)
    {
        CropListOriginal.TryGetValue(CropNumber(target), out var crop);
        return (crop?.WidthMax ?? 0) / Crop.ToRelative(ChangingFigureOf(target).Width, ImageDisplayWidth);
    }

    /// <summary>
    /// A crop frame is shown while the camera can crop, an output can show a crop, clicks change
    /// the crops, and the crop is usable and set to be shown.
    /// </summary>
    public void UpdateVisibleCrop()
    {
        var isCropShown = IsSupportCrop && IsEnableCropMode && IsSelectCropMode;
        IsVisibleCrop1Figure = isCropShown && CurrentCropOperation.CanUseCrop1 && CurrentCropOperation.IsVisibleCrop1;
        IsVisibleCrop2Figure = isCropShown && CurrentCropOperation.CanUseCrop2 && CurrentCropOperation.IsVisibleCrop2;
    }

    public void UpdateCropOperation(CropOperation cropOperation, CameraInformation information)
    {
        CurrentCropOperation = cropOperation;
        IsSupportCrop = information.CanUseCrop.Entity;
        UpdateVisibleCrop();
    }

    /// <summary>
    /// Draws the crops as the camera reported them.
    /// </summary>
    public void UpdateCrop(Dictionary<int, Crop> cropList)
    {
        CropListOriginal = cropList;
        Crop1Figure = cropList.TryGetValue(1, out var crop1) ? ToFigure(crop1.CenterX, crop1.CenterY, crop1.Width) : new CropFigure();
        Crop2Figure = cropList.TryGetValue(2, out var crop2) ? ToFigure(crop2.CenterX, crop2.CenterY, crop2.Width) : new CropFigure();
    }

    /// <summary>
    /// Previews the crop panel's slider: the target crop at the slider's scale, on its centre.
    /// </summary>
    public void UpdateCropScale(CropSliderOperation operation)
    {
        if (CropListOriginal.TryGetValue(CropNumber(operation.SelectedTargetCrop), out var crop))
        {
            SetChangingFigure(operation.SelectedTargetCrop, ToFigure(crop.CenterX, crop.CenterY, (int)(crop.WidthMax / operation.Scale)));
        }
    }

    /// <summary>
    /// Draws the detected subjects: eyes, the subject focus follows (tracked or not) and the
    /// others, each as a small mark when its frame is narrow.
    /// </summary>
    public void AddMetaDataDetectObjectsForTraceConfig(List<MetaData.DetectObject> detectObjects, bool isFocusTracking, bool canUseFocusTarget, int displayWidth, int displayHeight)
    {
        foreach (var detectObject in detectObjects)
        {
            var r = detectObject.RectanglCoordinate;
            var (x, y, width, height) = CalculateRectangleCoordinateFromMetaData(r.XPosition, r.YPosition, r.Width, r.Height, displayWidth, displayHeight);
            var isSmall = width < SmallFigureWidth;
            var target = detectObject.IsEye ? (isSmall ? MetaDataRectangleEyeSmall : MetaDataRectangleEye)
                : !detectObject.IsMainTarget ? (isSmall ? MetaDataRectanglesSmall : MetaDataRectangles)
                : isFocusTracking ? (isSmall ? MetaDataRectangleFocusTrackingSmall : MetaDataRectangleFocusTracking)
                : (isSmall ? MetaDataRectangleMainTargetSmall : MetaDataRectangleMainTarget);
            target.Add(new FocusFigure(x, y, width, height));
        }

        IsVisibleMainFaceCatchSwitchIcon = canUseFocusTarget && detectObjects.Count(o => !o.IsEye) > 1;
    }

    /// <summary>
    /// A rectangle in metadata coordinates as display pixels (left, top, width, height).
    /// </summary>
    public (int x, int y, int width, int height) CalculateRectangleCoordinateFromMetaData(int x, int y, int width, int height, int displayWidth, int displayHeight)
    {
        return (x * displayWidth / MetaData.Width, y * displayHeight / MetaData.Height, width * displayWidth / MetaData.Width, height * displayHeight / MetaData.Height);
    }

    /// <summary>
    /// The tip of the focus guide's marks: the top centre of its frame, in display pixels.
    /// </summary>
    public Point CalculateTriangleTopPointFromMetaData(int x, int y, int width, int height, int displayWidth, int displayHeight)
    {
        var (left, top, w, _) = CalculateRectangleCoordinateFromMetaData(x, y, width, height, displayWidth, displayHeight);
        return new Point(left + w / 2, top);
    }

    /// <summary>
    /// The top-left corner of the focus guide's frame, in display pixels.
    /// </summary>
    public Point CalculateRectTopPointFromMetaData(int x, int y, int width, int height, int displayWidth, int displayHeight)
    {
        var (left, top, _, _) = CalculateRectangleCoordinateFromMetaData(x, y, width, height, displayWidth, displayHeight);
        return new Point(left, top);
    }

    /// <summary>
    /// The height of the focus guide's equilateral (60 degree) marks for a frame of that width;
    /// their side is a quarter of it.
    /// </summary>
    public int CalculateHeight60(int width)
    {
        return (int)(width / 4.0 * Math.Sqrt(3) / 2);
    }

    /// <summary>
    /// Draws the focus guide's frame (and its shadow a pixel below right).
    /// </summary>
    public void SetFocusGuideFrameItem(int x, int y, int width, int height)
    {
        _focusGuideFrameWidth = width;
        FocusGuidePoints = Rectangle(x, y, width, height);
        FocusGuideShadowPoints = Rectangle(x + 1, y + 1, width, height);
    }

    /// <summary>
    /// Focus unknown: a grey bar along the frame's top.
    /// </summary>
    public void SetFocusGuideUnknownItem(Point rectangleTopPoint, int angle, int y, int rectangleHeight)
    {
        var height = Math.Min(CalculateHeight60(_focusGuideFrameWidth), rectangleHeight / 2);
        UpTrianglPoints = Rectangle(rectangleTopPoint.X, y, _focusGuideFrameWidth, height / 2);
        DownTrianglPoints = "0,0";
        TrianglColor = "Gray";
        SetAngle(angle);
    }

    /// <summary>
    /// Out of focus: the mark of the way to turn, opened by the angle.
    /// </summary>
    public void SetFocusGuideOutFocusItem(Point trianglePoint, int angle, MetaData.GuideDirection direction, int y, int rectangleHeight)
    {
        var (up, down) = Triangles(trianglePoint, y, rectangleHeight);
        UpTrianglPoints = direction == MetaData.GuideDirection.Near ? up : "0,0";
        DownTrianglPoints = direction == MetaData.GuideDirection.Far ? down : "0,0";
        TrianglColor = "White";
        SetAngle(angle);
    }

    /// <summary>
    /// In focus: both marks, closed, in green.
    /// </summary>
    public void SetFocusGuideFocusItem(Point trianglePoint, int angle, int y, int rectangleHeight)
    {
        (UpTrianglPoints, DownTrianglPoints) = Triangles(trianglePoint, y, rectangleHeight);
        TrianglColor = "Lime";
        SetAngle(angle);
    }

    private static int CropNumber(TargetCrop target)
    {
        return target == TargetCrop.Crop2 ? 2 : 1;
    }

    private static double ToDisplay(int relative, int displaySize)
    {
        return (double)relative * displaySize / Crop.RelativeRange;
    }

    private static CropFigure Copy(CropFigure figure)
    {
        return new CropFigure { Left = figure.Left, Top = figure.Top, Width = figure.Width, Height = figure.Height };
    }

    private static string Rectangle(int x, int y, int width, int height)
    {
        return $"{x},{y} {x + width},{y} {x + width},{y + height} {x},{y + height} {x},{y}";
    }

    private CropFigure CropFigureOf(TargetCrop target)
    {
        return target == TargetCrop.Crop2 ? Crop2Figure : Crop1Figure;
    }

    private CropFigure ChangingFigureOf(TargetCrop target)
    {
        return target == TargetCrop.Crop2 ? ChangingCrop2Figure : ChangingCrop1Figure;
    }

    private void SetChangingFigure(TargetCrop target, CropFigure figure)
    {
        if (target == TargetCrop.Crop1)
        {
            ChangingCrop1Figure = figure;
        }
        else if (target == TargetCrop.Crop2)
        {
            ChangingCrop2Figure = figure;
        }
    }

    /// <summary>
    /// A crop (centre and width in relative units) in display pixels; its relative height is its
    /// relative width.
    /// </summary>
    private CropFigure ToFigure(int centerX, int centerY, int width)
    {
        return Centered(ToDisplay(centerX, ImageDisplayWidth), ToDisplay(centerY, ImageDisplayHeight), ToDisplay(width, ImageDisplayWidth));
    }

    private CropFigure Centered(double centerX, double centerY, double width)
    {
        var height = ImageDisplayWidth == 0 ? 0 : width * ImageDisplayHeight / ImageDisplayWidth;
        return new CropFigure { Left = centerX - width / 2, Top = centerY - height / 2, Width = width, Height = height };
    }

    /// <summary>
    /// The up mark hangs from the tip at the frame's top; the down mark stands below it, tip down.
    /// Both fit in the upper half of the frame.
    /// </summary>
    private (string up, string down) Triangles(Point tip, int y, int rectangleHeight)
    {
        var height = Math.Min(CalculateHeight60(_focusGuideFrameWidth), rectangleHeight / 4);
        var half = _focusGuideFrameWidth / 8;
        var up = $"{tip.X},{y} {tip.X - half},{y + height} {tip.X + half},{y + height}";
        var down = $"{tip.X - half},{y + height} {tip.X + half},{y + height} {tip.X},{y + 2 * height}";
        return (up, down);
    }

    private void SetAngle(int angle)
    {
        UpTrianglAngle = angle;
        UpTrianglAngleReverse = -angle;
        DownTrianglAngle = angle;
        DownTrianglAngleReverse = -angle;
    }
}
