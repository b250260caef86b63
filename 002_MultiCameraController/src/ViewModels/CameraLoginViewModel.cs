/*
 * Backs the add/edit camera dialog. Opened with a non-empty "mac" parameter it edits that camera
 * from the store's camera list; otherwise it adds a new one and offers a find-camera dialog to
 * pick an address. The form fields feed CanConnect, which enables the connect command. Connecting
 * dispatches an add or edit action, turns on a wait cursor and blocks closing. A subscription to
 * the store's ApplicationState then runs StateChanged, which closes the dialog once a camera with
 * the entered address is Connectable, or unlocks the form when a message is posted.
 */
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using MultiCameraController.Mvvm;
using MultiCameraController.Properties;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;

namespace MultiCameraController.ViewModels
{
    public class CameraLoginViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Default ports: 80 without SSL and 443 with SSL. CanUsePortNo accepts them only with the
        /// matching IsSSL setting.
        /// </summary>
        public const uint HttpPort = 80;
        public const uint HttpsPort = 443;
        /// <summary>
        /// Bounds of the port range accepted regardless of SSL: 1024 to 65535 (UInt16.MaxValue).
        /// </summary>
        public const uint PortRangeMin = 1024;
        public const uint PortRangeMax = UInt16.MaxValue;
        private readonly IStore<State> _store;
        private readonly IDisposable _unsubscriber;
        private readonly IDialogService _dialogService;
        private bool _isGuest;
        private bool _isSSL;
        private string _title;
        /// <summary>
        /// True from a dispatched connect until StateChanged sees the camera connect or a message.
        /// It gates the auto-close in StateChanged.
        /// </summary>
        private bool _isCameraConnecting;
        /// <summary>
        /// Set only by OnDialogOpened when a "mac" parameter is given. It selects the edit action
        /// over the add action and triggers the reconnect dispatch after connecting.
        /// </summary>
        private bool _doesEditCamera;
        private DelegateCommand? _onFindButtonClicked;
        private DelegateCommand? _onConnectButtonClicked;
        private DelegateCommand? _onCancelButtonClicked;
        private DelegateCommand? _onIsGuestChanged;
        private string _cameraName = String.Empty;
        private string _iPv4Address = String.Empty;
        private bool _isUserNameEnabled = true;
        private string _userName = String.Empty;
        private bool _isPasswordEnabled = true;
        private string _password = String.Empty;
        private string _portNoRenge = Resources.portNoRangeHttp;
        private string _portNo = HttpPort.ToString();
        private bool _isDialogEnabled = true;
        private Visibility _isPortNoErrorVisible = Visibility.Hidden;
        private Visibility _isFindCameraButtonVisible = Visibility.Collapsed;
        /// <summary>
        /// Host name the edited camera had when the dialog opened. It lets ApplyChangeIfValid
        /// accept the camera's own unchanged address, which is already in the list. It stays empty
        /// when adding.
        /// </summary>
        private string _beforeChangedHostName = String.Empty;
        private string _selectedCameraMacAddress = String.Empty;
        private PtSpeedControlMode _ptSpeedControlMode;
        /// <summary>
        /// Returned by CanCloseDialog. It is false while a connect is in progress, so the dialog
        /// cannot be closed mid-connect.
        /// </summary>
        private bool _canCloseDialog = true;

        public CameraLoginViewModel(IStore<State> store, IDialogService dialogService)
        {
            this._dialogService = dialogService;
            this._store = store;
            // StateChanged runs only when the observed ApplicationState value differs from the
            // previous one under the wrapper's comparison, not on every store update. The
            // subscription is disposed in OnDialogClosed.
            this._unsubscriber = this._store.DistinctUntilChanged(state => new ReferenceWrapper<ApplicationState>(state.ApplicationState))
                                            .Subscribe(_ => StateChanged());
        }

        public event Action<IDialogResult>? RequestClose;

        public bool CanConnect
        {
            get
            {
                return (!String.IsNullOrEmpty(CameraName)
                        && !String.IsNullOrEmpty(IPv4Address)
                        && (!String.IsNullOrEmpty(UserName) && !String.IsNullOrEmpty(Password)) && !IsGuest
                        && CanUsePortNo(PortNo))
                    || (!String.IsNullOrEmpty(CameraName)
                        && !String.IsNullOrEmpty(IPv4Address)
                        && IsGuest
                        && CanUsePortNo(PortNo));
            }
        }

        public string CameraName
        {
            get { return _cameraName; }
            set
            {
                SetProperty(ref _cameraName, value);
            }
        }

        public string IPv4Address
        {
            get { return _iPv4Address; }
            set
            {
                SetProperty(ref _iPv4Address, value);
            }
        }

        public bool IsGuest
        {
            get { return _isGuest; }
            set
            {
                SetProperty(ref _isGuest, value);
            }
        }

        public bool IsUserNameEnabled
        {
            get { return _isUserNameEnabled; }
            set
            {
                SetProperty(ref _isUserNameEnabled, value);
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                SetProperty(ref _userName, value);
            }
        }

        public bool IsPasswordEnabled
        {
            get { return _isPasswordEnabled; }
            set
            {
                SetProperty(ref _isPasswordEnabled, value);
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                SetProperty(ref _password, value);
            }
        }

        public bool IsSSL
        {
            get { return _isSSL; }
            set
            {
                // The new SSL value is stored before PortNo is reset. The PortNo setter's
                // CanUsePortNo check therefore judges the default port against the new SSL state.
                SetProperty(ref _isSSL, value);
                if (_isSSL)
                {
                    PortNo = HttpsPort.ToString();
                    PortNoRenge = Resources.portNoRangeHttps;
                }
                else
                {
                    PortNo = HttpPort.ToString();
                    PortNoRenge = Resources.portNoRangeHttp;
                }
            }
        }

        public string PortNoRenge
        {
            get { return _portNoRenge; }
            set
            {
                SetProperty(ref _portNoRenge, value);
            }
        }

        public string PortNo
        {
            get { return _portNo; }
            set
            {
                SetProperty(ref _portNo, value);
                // The error is re-evaluated on every edit. Setting IsSSL alone does not re-check a
                // port typed by the user, except through the reset to the default here.
                IsPortNoErrorVisible = CanUsePortNo(PortNo) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public bool IsDialogEnabled
        {
            get { return _isDialogEnabled; }
            set
            {
                SetProperty(ref _isDialogEnabled, value);
            }
        }

        public Visibility IsPortNoErrorVisible
        {
            get { return _isPortNoErrorVisible; }
            set
            {
                SetProperty(ref _isPortNoErrorVisible, value);
            }
        }

        public string Title
        {
            get { return _title; }
            private set
            {
                SetProperty(ref _title, value);
            }
        }

        public Visibility IsFindCameraButtonVisible
        {
            get { return _isFindCameraButtonVisible; }
            set
            {
                SetProperty(ref _isFindCameraButtonVisible, value);
            }
        }

        public DelegateCommand OnFindButtonClicked =>
            _onFindButtonClicked ?? (_onFindButtonClicked = new DelegateCommand(OpenFindCameraDialog));

        /// <summary>
        /// These are the properties CanConnect reads. IsSSL is listed too: it rewrites PortNo, but
        /// a port already at the new default raises no change.
        /// </summary>
        public DelegateCommand OnConnectButtonClicked =>
            _onConnectButtonClicked ?? (_onConnectButtonClicked = new DelegateCommand(ApplyChangeIfValid, () => CanConnect)
                                                                    .ObservesProperty(() => CameraName)
                                                                    .ObservesProperty(() => IPv4Address)
                                                                    .ObservesProperty(() => UserName)
                                                                    .ObservesProperty(() => Password)
                                                                    .ObservesProperty(() => PortNo)
                                                                    .ObservesProperty(() => IsGuest)
                                                                    .ObservesProperty(() => IsSSL));

        public DelegateCommand OnCancelButtonClicked =>
                _onCancelButtonClicked ?? (_onCancelButtonClicked = new DelegateCommand(() => CloseDialog(false)));

        public DelegateCommand OnIsGuestChanged =>
            _onIsGuestChanged ?? (_onIsGuestChanged = new DelegateCommand(() => UpdateUserPasswordEnabled()));

        public bool CanCloseDialog()
        {
            return _canCloseDialog;
        }

        public void OnDialogClosed()
        {
            _unsubscriber.Dispose();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // A present, non-empty "mac" selects edit mode. Anything else falls through to add
            // mode.
            if ((parameters.GetValue<string>("mac") != null) && (parameters.GetValue<string>("mac") != string.Empty))
            {
                string selectedMacAddress = parameters.GetValue<string>("mac");
                Camera selectedCamera = _store.GetState().ApplicationState.CameraList.Entity.Where(c => c.MacAddress == selectedMacAddress)
                                                                                              .SingleOrDefault();

                CameraName = selectedCamera.CameraName;
                IPv4Address = selectedCamera.HostName;
                UserName = selectedCamera.UserName;
                Password = selectedCamera.Password;
                // IsSSL is assigned before PortNo because the IsSSL setter resets PortNo to 80 or
                // 443. Assigning PortNo afterwards restores the camera's stored port.
                IsSSL = selectedCamera.IsSsl;
                PortNo = selectedCamera.PortNo.ToString();
                Title = Resources.editCamera;
                _doesEditCamera = true;
                IsFindCameraButtonVisible = Visibility.Collapsed;
                // The IsGuest setter does not touch the enabled flags, so
                // UpdateUserPasswordEnabled is called at the end to match the loaded guest state.
                IsGuest = selectedCamera.IsGuest;
                _beforeChangedHostName = selectedCamera.HostName;
                _selectedCameraMacAddress = selectedCamera.MacAddress;
                _ptSpeedControlMode = selectedCamera.PtSpeedControlMode;
                UpdateUserPasswordEnabled();
            }
            else
            {
                Title = Resources.addCamera;
                IsFindCameraButtonVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Port 80 is accepted only without SSL and 443 only with SSL. Any port from 1024 to 65535
        /// is accepted either way. For example, 443 with SSL off is rejected and 8080 is accepted.
        /// Empty or non-numeric input is rejected.
        /// </summary>
        private bool CanUsePortNo(string portNo)
        {
            if (string.IsNullOrEmpty(portNo))
            {
                return false;
            }

            if (!int.TryParse(portNo, out int parsedPortNo))
            {
                return false;
            }

            return (((parsedPortNo == HttpPort) && !IsSSL) || ((parsedPortNo == HttpsPort) && IsSSL)
                || (((parsedPortNo >= PortRangeMin) && (parsedPortNo <= PortRangeMax)) || string.IsNullOrEmpty(portNo)));
        }
        
        /// <summary>
        /// Called from OnIsGuestChanged and after loading a camera for editing. Guest mode disables
        /// the user name and password inputs.
        /// </summary>
        private void UpdateUserPasswordEnabled()
        {
            IsUserNameEnabled = !IsGuest;
            IsPasswordEnabled = !IsGuest;
        }

        private void OpenFindCameraDialog()
        {
            // Only an OK result with a non-empty "SelectedItem" replaces the address. Cancelling
            // leaves the typed address unchanged.
            _dialogService.ShowDialog("FindCameraDialog", null, dr =>
            {
                string? selectedIpAddress = dr.Parameters.GetValue<string>("SelectedItem");
                if ((dr.Result == ButtonResult.OK) && !string.IsNullOrEmpty(selectedIpAddress)) 
                {
                    IPv4Address = selectedIpAddress;
                }
            });
        }

        private void ApplyChangeIfValid()
        {
            // Duplicate check by host name against the registered cameras. When editing, the
            // camera keeps its own address without a warning, because it equals
            // _beforeChangedHostName.
            var sameAddressCameras = _store.GetState().ApplicationState.CameraList.Entity.Where(c => c.HostName == IPv4Address);
            if (sameAddressCameras.Any() && (IPv4Address != _beforeChangedHostName))
            {
                _dialogService.ShowDialog("MessageDialog", new DialogParameters
                    {
                        { "message", Resources.err_registeredDestinationAddress },
                        { "message-type", MessageType.Warning },
                        { "button-type", MessageButtonType.Ok }
                    });
            }
            else
            {
                // The wait cursor, closing lock and form disable stay in place until StateChanged
                // sees the camera connect or a message arrive.
                ChangeIsCameraConnectingFlag(true);
                IsDialogEnabled = false;
                DispatchConnectAction();
            }
        }

        /// <summary>
        /// Both actions carry empty credentials for a guest, whatever was typed. uint.Parse relies
        /// on the command being enabled only when CanConnect holds, so PortNo has passed
        /// CanUsePortNo. The edit action additionally carries the MAC address and PT speed mode
        /// kept from OnDialogOpened.
        /// </summary>
        private void DispatchConnectAction()
        {
            if (_doesEditCamera)
            {
                _store.Dispatch(new EditDialogConnectButtonClickedAction
                {
                    CameraName = this.CameraName,
                    IPv4Address = this.IPv4Address,
                    UserName = IsGuest ? String.Empty : this.UserName,
                    Password = IsGuest ? String.Empty : this.Password,
                    IsSSL = this.IsSSL,
                    Port = uint.Parse(this.PortNo),
                    IsGuest = this.IsGuest,
                    MacAddress = _selectedCameraMacAddress,
                    PtSpeedMode = _ptSpeedControlMode,
                });
            }
            else
            {
                _store.Dispatch(new ConnectButtonClickedAction
                {
                    CameraName = this.CameraName,
                    IPv4Address = this.IPv4Address,
                    UserName = IsGuest ? String.Empty : this.UserName,
                    Password = IsGuest ? String.Empty : this.Password,
                    IsSSL = this.IsSSL,
                    Port = uint.Parse(this.PortNo),
                    IsGuest = this.IsGuest
                });
            }
        }

        /// <summary>
        /// Mouse.OverrideCursor applies application-wide, so the wait cursor shows over every
        /// window until the flag is cleared.
        /// </summary>
        private void ChangeIsCameraConnectingFlag(bool isCameraConnecting)
        {
            _isCameraConnecting = isCameraConnecting;
            if (_isCameraConnecting)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                _canCloseDialog = false;
            }
            else
            {
                Mouse.OverrideCursor = null;
                _canCloseDialog = true;
            }
        }

        private void StateChanged()
        {
            var state = _store.GetState();
            var camList = state.ApplicationState.CameraList;
            // Only a change to the camera list can complete a connect. The check looks for a
            // camera whose host name equals the entered address and whose state is Connectable.
            if (camList.IsChanged)
            {
                var cameras = camList.Entity.Select(c => c);
                bool isAdded = cameras.Any(c => (c.HostName == this.IPv4Address) && (c.State == CameraState.Connectable));

                if (isAdded && _isCameraConnecting)
                {
                    // The flag is cleared before CloseDialog so CanCloseDialog already returns
                    // true when the close is requested.
                    ChangeIsCameraConnectingFlag(false);

                    CloseDialog();

                    if (_doesEditCamera)
                    {
                        // In edit mode, the camera is looked up again by the entered address and
                        // its MAC address is dispatched. Single expects exactly one camera with
                        // that host name.
                        _store.Dispatch(new ReconnectedCameraAction
                        {
                            MacAddress = camList.Entity.Where(c => (c.HostName == this.IPv4Address)).Single().MacAddress,
                        });
                    }
                }
            }

            // Any posted message, such as a connection error, re-enables the form and ends the
            // connecting state, letting the user retry or cancel.
            if (state.ApplicationState.Message.IsChanged)
            {
                IsDialogEnabled = true;
                ChangeIsCameraConnectingFlag(false);
            }
        }

        private void CloseDialog(bool isOK = true)
        {
            // Cancel sends ButtonResult.Cancel and a completed connect sends ButtonResult.OK.
            RequestClose?.Invoke(new DialogResult(isOK ? ButtonResult.OK : ButtonResult.Cancel));
        }
    }
}
