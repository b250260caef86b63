/*
 * Pairs a white balance mode with its display text for binding.
 */
using System.Windows;
using MultiCameraController.Models.States;
using Prism.Mvvm;

namespace MultiCameraController.ViewModels
{
    public class ObservableWhiteBalanceList : BindableBase
    {
        public WhiteBalanceMode Mode { get; set; }
        public string DisplayString { get; set; }
    }
}
