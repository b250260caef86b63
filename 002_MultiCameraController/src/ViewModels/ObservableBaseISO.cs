using Prism.Mvvm;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// One base ISO choice of the exposure detail panel: the camera's own text, the ISO it sorts
    /// by and the text shown.
    /// </summary>
    public class ObservableBaseISO : BindableBase
    {
        public string Value { get; init; } = string.Empty;

        public int Iso { get; init; }

        public string DisplayString { get; init; } = string.Empty;
    }
}
