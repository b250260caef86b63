/*
 * Lists the functions a joystick input can be bound to, each with a Description label, from None
 * at 0 to ReleaseControlTarget at 24. Several names repeat ControllerFunction members, but their
 * numbers differ: ApplyPresetHome is 7 here and 11 there.
 */
using System.ComponentModel;
using DryIoc;
using SharpDX.DirectInput;
using System.Windows;
namespace MultiCameraController.Models.States
    {
        public enum JoystickControllerFunction
        {
            [Description("")] None,

            /// <summary>
            /// Pan, Tilt, Zoom, PTZSpeed and the two Pov members have no ControllerFunction
            /// namesake.
            /// </summary>
            [Description("PAN")] Pan,
            [Description("TILT")] Tilt,
            [Description("ズーム")] Zoom,
            [Description("PTZのスピード")] PTZSpeed,

            [Description("前の対象馬")] PovPrevious,
            [Description("次の対象馬")] PovNext,

            /// <summary>
            /// ApplyPresetN here is 7 + N, so ApplyPreset1 is 8 and ApplyPreset10 is 17. Mapping
            /// between the two enums must therefore go by name, not by number.
            /// </summary>
            [Description("HOME")] ApplyPresetHome,
            [Description("プリセット1")] ApplyPreset1,
            [Description("プリセット2")] ApplyPreset2,
            [Description("プリセット3")] ApplyPreset3,
            [Description("プリセット4")] ApplyPreset4,
            [Description("プリセット5")] ApplyPreset5,
            [Description("プリセット6")] ApplyPreset6,
            [Description("プリセット7")] ApplyPreset7,
            [Description("プリセット8")] ApplyPreset8,
            [Description("プリセット9")] ApplyPreset9,
            [Description("プリセット10")] ApplyPreset10,

            [Description("プリセット次ページ")] PresetPageNext,
            [Description("プリセット前ページ")] PresetPagePrevious,
            [Description("ワンショットAF")] OneShotAf,
            [Description("コントロール対象ズレ時\r最初の対象へ移動")] FocusTargetLeft,
            [Description("コントロール対象ズレ時\r次の対象へ移動")] FocusTargetRight,
            [Description("全選択")] SelectAllCamera,
            [Description("コントロール対象解除")] ReleaseControlTarget,
        }
    }
