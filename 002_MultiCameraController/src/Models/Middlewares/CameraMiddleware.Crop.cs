using System;
using System.Collections.Generic;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// The crop panels' and the trace-config image's camera commands: output sources, crops, and
/// the clicks on the image (move there, focus, track, focus guide).
/// </summary>
public partial class CameraMiddleware
{
    partial void CropCommands(State state, IAction action, List<CameraCommand> commands)
    {
        switch (action)
        {
            case OutputSourceCropButtonClickedAction a when SingleControlledInformation(state, out var mac) != null:
                commands.Add(new CameraCommand(mac, $"CurrentOutputSourceCropList.{a.OutputNumber}", a.SelectedOutputSourceCrop));
                break;

            case CropSliderValueChangedAction a when SingleControlledInformation(state, out var mac) is CameraInformation information
                && information.CropList.Entity!.TryGetValue(CropNumber(a.SelectedTargetCrop), out var crop):
                // The slider's scale is WidthMax / Width.
                commands.Add(new CameraCommand(mac, $"CropList.{CropNumber(a.SelectedTargetCrop)}.Width", (int)Math.Round(crop.WidthMax / a.Scale)));
                break;

            case CropPositionChangeAction a:
                commands.Add(new CameraCommand(a.MacAddress, $"CropList.{CropNumber(a.SelectedTargetCrop)}.CenterX", a.CenterX));
                commands.Add(new CameraCommand(a.MacAddress, $"CropList.{CropNumber(a.SelectedTargetCrop)}.CenterY", a.CenterY));
                break;

            case CropChangeAction a:
                commands.Add(new CameraCommand(a.MacAddress, $"CropList.{CropNumber(a.SelectedTargetCrop)}.CenterX", a.CenterX));
                commands.Add(new CameraCommand(a.MacAddress, $"CropList.{CropNumber(a.SelectedTargetCrop)}.CenterY", a.CenterY));
                commands.Add(new CameraCommand(a.MacAddress, $"CropList.{CropNumber(a.SelectedTargetCrop)}.Width", a.Width));
                break;

            case TouchFocusClickedAction a:
                commands.Add(new CameraCommand(a.MacAddress, "TouchFocus", new { a.XPosition, a.YPosition }));
                break;

            case StartFocusTrackingClickedAction a:
                commands.Add(new CameraCommand(a.MacAddress, "StartFocusTracking", new { a.XPosition, a.YPosition, a.FocusDetectMode }));
                break;

            case StopFocusTrackingClickedAction a:
                commands.Add(new CameraCommand(a.MacAddress, "StopFocusTracking", true));
                break;

            case FocusGuideClickedAction a:
                commands.Add(new CameraCommand(a.MacAddress, "FocusGuide", new { a.XPosition, a.YPosition }));
                break;
        }

        // Told apart by name: the action holds WPF types, and naming its type here would keep this
        // method from loading where WPF is absent (the tests).
        if (action.GetType().Name == "CameraImageClickedAction")
        {
            ImageClickedCommands(action, commands);
        }
    }

    /// <summary>
    /// A click on the image moves the camera there: the click in 0..10000 of the image, which is
    /// drawn whole and centred in its area, with the camera's raw pan, tilt and zoom when clicked.
    /// </summary>
    private static void ImageClickedCommands(IAction action, List<CameraCommand> commands)
    {
        var a = (CameraImageClickedAction)action;
        var scale = Math.Min(a.ImageAreaSize.Width / a.ImageSize.Width, a.ImageAreaSize.Height / a.ImageSize.Height);
        var x = (a.Position.X - (a.ImageAreaSize.Width - a.ImageSize.Width * scale) / 2) / (a.ImageSize.Width * scale);
        var y = (a.Position.Y - (a.ImageAreaSize.Height - a.ImageSize.Height * scale) / 2) / (a.ImageSize.Height * scale);
        commands.Add(new CameraCommand(a.MacAddress, "ImageClickMove", new
        {
            XPosition = (int)(x * Crop.RelativeRange),
            YPosition = (int)(y * Crop.RelativeRange),
            a.PanBase,
            a.TiltBase,
            a.ZoomBase,
        }));
    }

    private static int CropNumber(TargetCrop target)
    {
        return target == TargetCrop.Crop2 ? 2 : 1;
    }
}
