/*
 * Backs the camera search dialog: on open it asks the discovery store to search, then lists
 * discovered cameras that are not already registered in the main store. It handles the discovery
 * store's StateChanged event from construction until the dialog closes. On each change it
 * refreshes the re-search button and rebuilds the list when the matching state slices report
 * IsChanged. OK is enabled only while a camera is selected. Either button returns the selected
 * camera's IPv4 address, or an empty string, under SelectedItem.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CameraDiscoveryCore.Actions;
using CameraDiscoveryCore.Models.States;
using MultiCameraController.Models.States;
using MultiCameraController.Properties;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;

namespace MultiCameraController.ViewModels;

public class FindCameraDialogViewModel : BindableBase, IDialogAware
{
    private readonly IStore<DiscoveryState> _discoveryStore;
    private readonly IStore<State> _store;

    private DelegateCommand _onCancelButtonClicked;

    private DelegateCommand _onOkButtonClicked;

    private ObservableCollection<ObservableDiscoveredCamera> _cameraList = new();

    private ObservableDiscoveredCamera _selectedCamera;

    private DelegateCommand _reSearchButtonClicked;
    private bool _canReSearchClick;

    public FindCameraDialogViewModel(IStore<DiscoveryState> discoveryStore, IStore<State> store)
    {
        _discoveryStore = discoveryStore;
        _store = store;

        // Subscribed here and unsubscribed in OnDialogClosed, so the handler does not keep running
        // after the dialog closes.
        _discoveryStore.StateChanged += DiscoveryStateChanged;
    }

    public event Action<IDialogResult> RequestClose;

    public ObservableDiscoveredCamera SelectedCamera
    {
        get => _selectedCamera;
        set => SetProperty(ref _selectedCamera, value);
    }

    public ObservableCollection<ObservableDiscoveredCamera> CameraList
    {
        get => _cameraList;
        set => SetProperty(ref _cameraList, value);
    }

    public bool CanReSearchClick
    {
        get => _canReSearchClick;
        set => SetProperty(ref _canReSearchClick, value);
    }

    public string Title => Resources.searchCamera;

    public DelegateCommand OnCancelButtonClicked => _onCancelButtonClicked ??=
        new DelegateCommand(() => CloseDialog(false));

    /// <summary>
    /// ObservesProperty re-checks CanExecute each time SelectedCamera changes, so OK is disabled
    /// while nothing is selected.
    /// </summary>
    public DelegateCommand OnOkButtonClicked => _onOkButtonClicked ??=
        new DelegateCommand(() => CloseDialog(true), () => SelectedCamera != null).
            ObservesProperty(() => SelectedCamera);

    public DelegateCommand ReSearchButtonClicked => _reSearchButtonClicked ??=
        new DelegateCommand(DispatchFindCameraRequestAction, ()=> CanReSearchClick).
            ObservesProperty(() => CanReSearchClick);

    public bool CanCloseDialog() => true;

    public void OnDialogClosed() => _discoveryStore.StateChanged -= DiscoveryStateChanged;

    /// <summary>
    /// The search starts as soon as the dialog opens. CanReSearchClick stays false until the
    /// discovery store reports a change to CanFind.
    /// </summary>
    public void OnDialogOpened(IDialogParameters parameters) => DispatchFindCameraRequestAction();

    private void DispatchFindCameraRequestAction()
    {
        // This check also covers the OnDialogOpened path, which does not go through the command's
        // CanExecute.
        if (_discoveryStore.GetState().CanFind.Entity)
        {
            _discoveryStore.Dispatch(new FindCameraRequestAction());
        }
    }

    private void DiscoveryStateChanged()
    {
        DiscoveryState current = _discoveryStore.GetState();

        if (current.CanFind.IsChanged)
        {
            CanReSearchClick = current.CanFind.Entity;
        }

        if (current.CameraInfoList.IsChanged)
        {
            // Replaces the whole collection, which raises PropertyChanged for CameraList;
            // SelectedCamera is left as it is.
            CameraList = ExtractCameraList();
        }
    }

    private ObservableCollection<ObservableDiscoveredCamera> ExtractCameraList()
    {
        DiscoveryState discoveryState = _discoveryStore.GetState();
        var registeredCamera = _store.GetState().ApplicationState.CameraList.Entity;

        // Drops USB cameras and any camera whose MAC matches a registered one. Both MACs are
        // passed through ConvertMacAddressToDisplayFormat, so they are compared in the same
        // format.
        return new ObservableCollection<ObservableDiscoveredCamera>(
            discoveryState.CameraInfoList.Entity
                .Where(c => c.Device != Device.UsbCamera)
                .Where(c => !registeredCamera.Any(r => ObservableDiscoveredCamera.ConvertMacAddressToDisplayFormat(r.MacAddress) == ObservableDiscoveredCamera.ConvertMacAddressToDisplayFormat(c.MacAddress)))
                .Select(c => new ObservableDiscoveredCamera(c))
                .ToList());
    }

    private void CloseDialog(bool isOK)
    {
        // Cancel also sends the selected address; the ButtonResult tells the caller whether to use
        // it.
        var parameter = new DialogParameters
        {
            { "SelectedItem", SelectedCamera == null ? string.Empty : SelectedCamera.IPv4Address },
        };

        RequestClose?.Invoke(
            new DialogResult(isOK ? ButtonResult.OK : ButtonResult.Cancel, parameter));
    }
}
