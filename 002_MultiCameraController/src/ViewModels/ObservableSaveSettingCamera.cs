using MultiCameraController.Models.States;
using Prism.Mvvm;

namespace MultiCameraController.ViewModels;

/// <summary>
/// A registered camera as a row of the save settings list: whether it is chosen, whether it can
/// be saved now (it answers), and the outcome of its last save.
/// </summary>
public class ObservableSaveSettingCamera : BindableBase
{
    private bool _isSelected;
    private bool _isEnabled;
    private string _cameraName = string.Empty;
    private string _modelName = string.Empty;
    private ResultSave _saveSettingResult;

    public ObservableSaveSettingCamera(Camera camera, CameraInformation information)
    {
        MacAddress = camera.MacAddress;
        ChangeSaveSettingState(camera, information);
    }

    public string MacAddress { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        private set => SetProperty(ref _isEnabled, value);
    }

    public string CameraName
    {
        get => _cameraName;
        private set => SetProperty(ref _cameraName, value);
    }

    public string ModelName
    {
        get => _modelName;
        private set => SetProperty(ref _modelName, value);
    }

    public ResultSave SaveSettingResult
    {
        get => _saveSettingResult;
        set => SetProperty(ref _saveSettingResult, value);
    }

    /// <summary>
    /// Follows the camera: a camera that does not answer cannot be saved.
    /// </summary>
    public void ChangeSaveSettingState(Camera camera, CameraInformation information)
    {
        CameraName = camera.CameraName;
        ModelName = camera.ModelName;
        IsEnabled = camera.State == CameraState.Connectable;
    }
}
