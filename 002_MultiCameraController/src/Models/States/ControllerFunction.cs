/*
 * Lists the camera operations a controller input can be bound to, each with a
 * System.ComponentModel Description holding its on-screen label. No member has an explicit value,
 * so values run in declaration order from None at 0 to ReleaseControlTarget at 91. The default
 * value is None. Inserting or moving a member renumbers every member after it, which changes the
 * meaning of any value kept as a number.
 */
using System.ComponentModel;
namespace MultiCameraController.Models.States
    {
        public enum ControllerFunction
        {   
            [Description("")] None,
            [Description("PAN左")] PanLeft,
            [Description("PAN右")] PanRight,
            [Description("TILT上")] TiltUp,
            [Description("TILT下")] TiltDown,
            /// <summary>
            /// The four diagonal members each combine one PAN and one TILT direction, but their
            /// labels name only the corner.
            /// </summary>
            [Description("左上")] PanLeftTiltUp,
            [Description("右上")] PanRightTiltUp,
            [Description("左下")] PanLeftTiltDown,
            [Description("右下")] PanRightTiltDown,
            [Description("ズームTELE")] ZoomTele,
            [Description("ズームWIDE")] ZoomWide,
            /// <summary>
            /// HOME is 11, so ApplyPresetN is 11 + N. For example, ApplyPreset1 is 12 and
            /// ApplyPreset10 is 21.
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
            [Description("AF-ON/OFF")] AutoFocusOnOff,
            [Description("ワンショットAF")] OneShotAf,
            /// <summary>
            /// These two labels break with a carriage return (\r), while the Assign labels below
            /// use a line feed (\n). A display that splits on one of these characters will not
            /// split on the other.
            /// </summary>
            [Description("コントロール対象ズレ時\r最初の対象へ移動")] FocusTargetLeft,
            [Description("コントロール対象ズレ時\r次の対象へ移動")] FocusTargetRight,
            /// <summary>
            /// Each focus direction has three strengths, weakest first: near is 28 to 30 and far is
            /// 31 to 33.
            /// </summary>
            [Description("近弱")] FocusNearLow,
            [Description("近中")] FocusNear,
            [Description("近強")] FocusNearHigh,
            [Description("遠弱")] FocusFarLow,
            [Description("遠中")] FocusFar,
            [Description("遠強")] FocusFarHigh,
            /// <summary>
            /// The pan/tilt speed labels are Japanese, while the zoom speed labels are plain
            /// "SpeedUP"/"SpeedDOWN". Only the member names tell the two pairs apart.
            /// </summary>
            [Description("スピードUP")] PtSpeedUp,
            [Description("スピードDOWN")] PtSpeedDown,
            [Description("SpeedUP")] ZoomSpeedUp,
            [Description("SpeedDOWN")] ZoomSpeedDown,
            [Description("露出レベルUP")] ExposureLevelUp,
            [Description("露出レベルDOWN")] ExposureLevelDown,
            [Description("SSUP")] ShutterSpeedUp,
            [Description("SSDOWN")] ShutterSpeedDown,
            [Description("ゲイン+")] GainIncrement,
            [Description("ゲイン-")] GainDecrement,
            [Description("IRIS AUTO")] IrisAutoOnOff,
            [Description("IRIS+")] IrisUp,
            [Description("IRIS-")] IrisDown,
            [Description("ND FILTER+")] NdFilterIncrement,
            [Description("ND FILTER-")] NdFilterDecrement,
            [Description("色温度+")] ColorTemperatureIncrement,
            [Description("色温度-")] ColorTemperatureDecrement,
            /// <summary>
            /// PrepareTraceN is 50 + N, so PrepareTrace1 is 51 and PrepareTrace10 is 60. PlayTrace
            /// follows at 61.
            /// </summary>
            [Description("トレース再生準備1")] PrepareTrace1,
            [Description("トレース再生準備2")] PrepareTrace2,
            [Description("トレース再生準備3")] PrepareTrace3,
            [Description("トレース再生準備4")] PrepareTrace4,
            [Description("トレース再生準備5")] PrepareTrace5,
            [Description("トレース再生準備6")] PrepareTrace6,
            [Description("トレース再生準備7")] PrepareTrace7,
            [Description("トレース再生準備8")] PrepareTrace8,
            [Description("トレース再生準備9")] PrepareTrace9,
            [Description("トレース再生準備10")] PrepareTrace10,
            [Description("トレース再生")] PlayTrace,
            /// <summary>
            /// The six OSD menu members, 62 to 67, are in the same order as OSDCommand's Up to
            /// Cancel.
            /// </summary>
            [Description("メニューカーソル上移動")] OsdMenuControlUp,
            [Description("メニューカーソル下移動")] OsdMenuControlDown,
            [Description("メニューカーソル左移動")] OsdMenuControlLeft,
            [Description("メニューカーソル右移動")] OsdMenuControlRight,
            [Description("項目確定")] OsdMenuControlSet,
            [Description("キャンセル")] OsdMenuControlCancel,
            [Description("機能リンクメニュー\n【機能リンク1】項目確定")] Assign1,
            [Description("機能リンクメニュー\n【機能リンク2】項目確定")] Assign2,
            [Description("機能リンクメニュー\n【機能リンク3】項目確定")] Assign3,
            [Description("機能リンクメニュー\n【機能リンク4】項目確定")] Assign4,

            /// <summary>
            /// Change and multi-select members alternate for each target. ChangeControlTargetN is
            /// 70 + 2N and MultiSelectControlTargetN is 71 + 2N, so N = 3 gives 76 and 77, and
            /// neither kind forms a contiguous range.
            /// </summary>
            [Description("CT1")] ChangeControlTarget1,
            [Description("MCT1")] MultiSelectControlTarget1,
            [Description("CT2")] ChangeControlTarget2,
            [Description("MCT2")] MultiSelectControlTarget2,
            [Description("CT3")] ChangeControlTarget3,
            [Description("MCT3")] MultiSelectControlTarget3,
            [Description("CT4")] ChangeControlTarget4,
            [Description("MCT4")] MultiSelectControlTarget4,
            [Description("CT5")] ChangeControlTarget5,
            [Description("MCT5")] MultiSelectControlTarget5,
            [Description("CT6")] ChangeControlTarget6,
            [Description("MCT6")] MultiSelectControlTarget6,
            [Description("CT7")] ChangeControlTarget7,
            [Description("MCT7")] MultiSelectControlTarget7,
            [Description("CT8")] ChangeControlTarget8,
            [Description("MCT8")] MultiSelectControlTarget8,
            [Description("CT9")] ChangeControlTarget9,
            [Description("MCT9")] MultiSelectControlTarget9,
            [Description("全選択")] SelectAllCamera,
            [Description("コントロール対象解除")] ReleaseControlTarget,
        }
    }
