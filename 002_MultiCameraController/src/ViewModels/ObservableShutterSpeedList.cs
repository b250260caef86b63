/*
 * Pairs a ShutterSpeedMode with its display string; both are plain auto-properties, so setting
 * them raises no PropertyChanged despite the BindableBase base.
 */
using static MultiCameraController.Models.States.Exposure;
using Prism.Mvvm;

namespace MultiCameraController.ViewModels
{
    public class ObservableShutterSpeedList : BindableBase
    {
        /// <summary>
        /// シャッター速度モード
        /// </summary>
        public ShutterSpeedMode Mode { get; set; }
        
        /// <summary>
        /// 表示用文字列
        /// </summary>
        public string? DisplayString { get; set; }
    }
}
