using System.Collections.ObjectModel;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Prism.Mvvm;
using Redux;

namespace MultiCameraController.ViewModels;

/// <summary>
/// A registered camera as a row of the camera management list. Choosing a pan/tilt speed mode
/// stores it for the camera.
/// </summary>
public class ObservableCamera : BindableBase
{
    private readonly IStore<State> _store;
    private string _macAddress;
    private string _cameraName;
    private string _iPv4Address;
    private string _modelName;
    private string _state;
    private PtSpeedControlMode _currentPtSpeedControlMode;
    private bool _canPtControl;

    public ObservableCamera(Camera camera, IStore<State> store)
    {
        _store = store;
        _macAddress = camera.MacAddress;
        _cameraName = camera.CameraName;
        _iPv4Address = camera.HostName;
        _modelName = camera.ModelName;
        _state = ConvertCameraStateToString(camera.State);
        _currentPtSpeedControlMode = camera.PtSpeedControlMode;

        // A camera whose speed mode was chosen before offers its modes at once; for one without a
        // mode, the list waits for the camera to report pan/tilt control, which then sets the
        // default mode.
        if (store.GetState().InformationState.CameraInformationTable.TryGetValue(camera.MacAddress, out var information)
            && information.CanUsePTControl.Entity && camera.PtSpeedControlMode != PtSpeedControlMode.None)
        {
            _canPtControl = true;
            CreatePtSpeedControlModeList();
        }
    }

    public string MacAddress
    {
        get => _macAddress;
        set => SetProperty(ref _macAddress, value);
    }

    public string CameraName
    {
        get => _cameraName;
        set => SetProperty(ref _cameraName, value);
    }

    public string IPv4Address
    {
        get => _iPv4Address;
        set => SetProperty(ref _iPv4Address, value);
    }

    public string ModelName
    {
        get => _modelName;
        set => SetProperty(ref _modelName, value);
    }

    public string State
    {
        get => _state;
        set => SetProperty(ref _state, value);
    }

    public bool CanPtControl
    {
        get => _canPtControl;
        set => SetProperty(ref _canPtControl, value);
    }

    public ObservableCollection<PtSpeedControlMode> PtSpeedControlModeList { get; } = new();

    public PtSpeedControlMode CurrentPtSpeedControlMode
    {
        get => _currentPtSpeedControlMode;
        set
        {
            if (SetProperty(ref _currentPtSpeedControlMode, value) && value != PtSpeedControlMode.None)
            {
                _store.Dispatch(new PtSpeedControlModeComboBoxSelectedChangedAction { PtSpeedMode = value, MacAddress = MacAddress });
            }
        }
    }

    /// <summary>
    /// Offers the speed modes of a camera that reports pan/tilt control.
    /// </summary>
    public void CreatePtSpeedControlModeList()
    {
        PtSpeedControlModeList.Add(PtSpeedControlMode.PtSpeedAuto2);
        PtSpeedControlModeList.Add(PtSpeedControlMode.PtSpeedManual);
    }

    public string ConvertCameraStateToString(CameraState state)
    {
        return state.ToString();
    }
}
