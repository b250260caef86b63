/*
 * Maps each white balance, colour matrix and image detail action to a dotted path in the single
 * controlled camera's information, paired with the action's value. Values held in a nested node
 * end in .Value, as in ImageDetail.KneeSlope.Value. Modes and flags such as WhiteBalanceMode or
 * CurrentKneeActive are set directly on their member. Nothing is added when there is no single
 * controlled camera, or when the action matches no case.
 */
using System.Collections.Generic;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Commands of the white balance, colour matrix and image detail panels: each goes to the single
/// controlled camera and sets the node of its information that the panel reads back.
/// </summary>
public partial class CameraMiddleware
{
    partial void ImageQualityCommands(State state, IAction action, List<CameraCommand> commands)
    {
        // Checked before the switch so that every case can rely on mac. Without a single
        // controlled camera, no command is produced.
        if (SingleControlledInformation(state, out var mac) == null)
        {
            return;
        }

        // Local helper that binds every command in this method to mac, the camera found above.
        void Add(string name, object value) => commands.Add(new CameraCommand(mac, name, value));

        // Other actions match no case and leave the list unchanged.
        switch (action)
        {
            case WhiteBalanceModeChangedAction a:
                Add("WhiteBalance.WhiteBalanceMode", a.Mode);
                break;
            // The mode is sent as the value of the OneshotWhiteBalance path, not written under
            // WhiteBalance.
            case OneshotWhiteBalanceButtonClickedAction a:
                // Not a setting: the camera runs one-shot white balance for that mode and reports
                // the resulting values next.
                Add("OneshotWhiteBalance", a.Mode);
                break;
            case ColorTemperatureChangedAction a:
                Add("WhiteBalance.ColorTemperatureValue", a.Value);
                break;
            // One action yields two commands, R then B, so a single change sets both gains.
            case WhiteBalanceRBGainChangedAction a:
                Add("WhiteBalance.RGain.Value", a.RGainValue);
                Add("WhiteBalance.BGain.Value", a.BGainValue);
                break;
            case WhiteBalanceCCChangedAction a:
                Add("WhiteBalance.KelvinCCValue.Value", a.Value);
                break;
            case AWBLockChangedAction a:
                Add("WhiteBalance.AWBLockValue", a.Value);
                break;
            // Each colour matrix gain has its own action and sets only its own channel, unlike the
            // paired R and B gains above.
            case WBColorMatrixWhiteBalanceRGainChangedAction a:
                Add("WBColorMatrix.WhiteBalanceRGain.Value", a.WhiteBalanceRGainValue);
                break;
            case WBColorMatrixWhiteBalanceGGainChangedAction a:
                Add("WBColorMatrix.WhiteBalanceGGain.Value", a.WhiteBalanceGGainValue);
                break;
            case WBColorMatrixWhiteBalanceBGainChangedAction a:
                Add("WBColorMatrix.WhiteBalanceBGain.Value", a.WhiteBalanceBGainValue);
                break;
            case ImageDetailSharpnessLevelChangedAction a:
                Add("ImageDetail.SharpnessLevel.Value", a.SharpnessLevelValue);
                break;
            case ImageDetailSharpnessLimitChangedAction a:
                Add("ImageDetail.SharpnessLimit.Value", a.SharpnessLimitValue);
                break;
            // The three black master actions each set one node: pedestal, red and blue are sent
            // separately.
            case ImageDetailBlackMasterPedestalChangedAction a:
                Add("ImageDetail.BlackMasterPedestal.Value", a.BlackMasterPedestalValue);
                break;
            case ImageDetailBlackMasterBlackRedChangedAction a:
                Add("ImageDetail.BlackMasterBlackRed.Value", a.BlackMasterBlackRedValue);
                break;
            case ImageDetailBlackMasterBlackBlueChangedAction a:
                Add("ImageDetail.BlackMasterBlackBlue.Value", a.BlackMasterBlackBlueValue);
                break;
            case ImageDetailBlackGammaLebelChangedAction a:
                Add("ImageDetail.BlackGammaLebel.Value", a.BlackGammaLebelValue);
                break;
            case ImageDetailBlackGammaRangeChangedAction a:
                Add("ImageDetail.BlackGammaRange.Value", a.BlackGammaRangeValue);
                break;
            case ImageDetailBlackGammaPointChangedAction a:
                Add("ImageDetail.BlackGammaPoint.Value", a.BlackGammaPointValue);
                break;
            case ImageDetailKneeSlopeChangedAction a:
                Add("ImageDetail.KneeSlope.Value", a.KneeSlopeValue);
                break;
            case ImageDetailKneePointChangedAction a:
                Add("ImageDetail.KneePoint.Value", a.KneePointValue);
                break;
            case ImageDetailKneeSaturationChangedAction a:
                Add("ImageDetail.KneeSaturation.Value", a.KneeSaturationValue);
                break;
            // The knee active and automatic settings set their Current members directly rather
            // than a .Value node.
            case ImageDetailKneeActiveChangedAction a:
                Add("ImageDetail.CurrentKneeActive", a.Active);
                break;
            case ImageDetailKneeAutomaticChangedAction a:
                Add("ImageDetail.CurrentKneeAutomatic", a.Automatic);
                break;
        }
    }
}
