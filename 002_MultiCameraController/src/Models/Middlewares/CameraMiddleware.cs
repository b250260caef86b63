using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Middleware that talks to the registered cameras: connects on the login dialog's actions and
/// reads every registered camera's information again on a timer.
/// </summary>
public partial class CameraMiddleware
{
    /// <summary>
    /// How the camera writes its information: enums by name.
    /// </summary>
    public static readonly JsonSerializerOptions JsonOptions = new() { Converters = { new JsonStringEnumConverter() } };

    /// <summary>
    /// Milliseconds between two readings of the registered cameras' information.
    /// </summary>
    private const int RefreshInterval = 2000;
    private readonly object _lockCommunicationTable = new object();
    private readonly Dictionary<string, ICameraCommunication> _communicationTable = new Dictionary<string, ICameraCommunication>();
    private Timer? _refreshTimer;
    private int _isRefreshing;

    /// <summary>
    /// Results are dispatched on the synchronization context of the thread that asked for the
    /// connection (the UI thread in the program), so view models update on their own thread.
    /// </summary>
    private SynchronizationContext? _context;

    public Func<Dispatcher, Dispatcher> ControlCamera(IStore<State> store)
    {
        return next => action =>
        {
            switch (action)
            {
                case ConnectButtonClickedAction a:
                    next(action);
                    Connect(store, new Camera { CameraName = a.CameraName, HostName = a.IPv4Address, UserName = a.UserName, Password = a.Password, IsSsl = a.IsSSL, PortNo = a.Port, IsGuest = a.IsGuest }, null);
                    return a;
                case EditDialogConnectButtonClickedAction a:
                    next(action);
                    Connect(store, new Camera { CameraName = a.CameraName, HostName = a.IPv4Address, UserName = a.UserName, Password = a.Password, IsSsl = a.IsSSL, PortNo = a.Port, IsGuest = a.IsGuest, PtSpeedControlMode = a.PtSpeedMode }, a.MacAddress);
                    return a;
                case ReconnectedCameraAction a:
                    next(action);
                    Refresh(store, CommunicationsOf(a.MacAddress));
                    return a;
                case SaveSettingSaveButtonClickedAction a:
                    next(action);
                    SaveSettings(store, a);
                    return a;
                case DeleteCameraButtonClickedAction a:
                    lock (_lockCommunicationTable)
                    {
                        if (_communicationTable.Remove(a.MacAddress, out var communication))
                        {
                            communication.Dispose();
                        }
                    }

                    return next(action);
                default:
                    var result = next(action);
                    Send(store, Commands(store.GetState(), action));
                    return result;
            }
        };
    }

    /// <summary>
    /// The controlled cameras of the selected group, those an action without a MAC goes to.
    /// </summary>
    public static List<Camera> ControlledCameras(State state)
    {
        var controlled = state.ApplicationState.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Select(c => c.MacAddress).ToList();
        return state.ApplicationState.CameraList.Entity!.Where(c => controlled.Contains(c.MacAddress)).ToList();
    }

    /// <summary>
    /// The information of the single controlled camera, or null unless exactly one is controlled.
    /// </summary>
    public static CameraInformation? SingleControlledInformation(State state, out string macAddress)
    {
        var cameras = ControlledCameras(state);
        macAddress = cameras.Count == 1 ? cameras[0].MacAddress : string.Empty;
        return cameras.Count == 1 ? state.InformationState.CameraInformationTable.GetValueOrDefault(macAddress) : null;
    }

    /// <summary>
    /// The commands an action sends to cameras; each area adds its own.
    /// </summary>
    private List<CameraCommand> Commands(State state, IAction action)
    {
        var commands = new List<CameraCommand>();
        ExposureCommands(state, action, commands);
        ImageQualityCommands(state, action, commands);
        FocusCommands(state, action, commands);
        CropCommands(state, action, commands);
        TraceCommands(state, action, commands);
        SettingCommands(state, action, commands);
        JoystickCommands(state, action, commands);
        return commands;
    }

    partial void ExposureCommands(State state, IAction action, List<CameraCommand> commands);

    partial void ImageQualityCommands(State state, IAction action, List<CameraCommand> commands);

    partial void FocusCommands(State state, IAction action, List<CameraCommand> commands);

    partial void CropCommands(State state, IAction action, List<CameraCommand> commands);

    partial void TraceCommands(State state, IAction action, List<CameraCommand> commands);

    partial void SettingCommands(State state, IAction action, List<CameraCommand> commands);

    partial void JoystickCommands(State state, IAction action, List<CameraCommand> commands);

    /// <summary>
    /// Sends each camera its commands in order, then reports what the camera answered to the
    /// last one (its document after the change); a camera that does not answer is reported with
    /// no information.
    /// </summary>
    private async void Send(IStore<State> store, List<CameraCommand> commands)
    {
        await Task.WhenAll(commands.GroupBy(c => c.MacAddress).Select(async camera =>
        {
            var communication = CommunicationsOf(camera.Key).SingleOrDefault().Value;
            if (communication == null)
            {
                return;
            }

            CameraInformation? information = null;
            try
            {
                JsonObject? document = null;
                foreach (var command in camera)
                {
                    document = await communication.Control(command.Name, JsonSerializer.SerializeToNode(command.Value, JsonOptions)).ConfigureAwait(false);
                }

                information = ToInformation(document!);
            }
            catch (Exception)
            {
                // No answer: reported with no information.
            }

            Dispatch(store, new CameraInformationReceivedAction { MacAddress = camera.Key, Information = information });
        })).ConfigureAwait(false);
    }

    /// <summary>
    /// Reads a camera's information document into its information: each member from the key of
    /// its own name; a missing key leaves the member's default.
    /// </summary>
    public static CameraInformation ToInformation(JsonObject document)
    {
        var information = new CameraInformation();
        foreach (var property in typeof(CameraInformation).GetProperties())
        {
            if (document[property.Name] is JsonNode node)
            {
                var entity = node.Deserialize(property.PropertyType.GetGenericArguments()[0], JsonOptions);
                var current = property.GetValue(information)!;
                property.SetValue(information, property.PropertyType.GetMethod("Changed")!.Invoke(current, new[] { entity, ChangeType.ValueChanged }));
            }
        }

        return information;
    }

    private async void Connect(IStore<State> store, Camera camera, string? replacedMacAddress)
    {
        _context ??= SynchronizationContext.Current;
        ICameraCommunication? communication = null;
        IAction result;
        try
        {
            communication = new CameraCommunication(camera);
            var document = await communication.ReadInformation().ConfigureAwait(false);
            camera.MacAddress = (string?)document["MacAddress"] ?? string.Empty;
            camera.ModelName = (string?)document["ModelName"] ?? string.Empty;
            camera.FirmVersion = (string?)document["FirmwareVersion"] ?? string.Empty;
            camera.CanUseBaseIso = (bool?)document["CanUseBaseIso"] ?? false;
            camera.State = CameraState.Connectable;
            if (replacedMacAddress != camera.MacAddress && store.GetState().ApplicationState.CameraList.Entity!.Any(c => c.MacAddress == camera.MacAddress))
            {
                throw new InvalidOperationException($"The camera {camera.MacAddress} is registered already.");
            }

            lock (_lockCommunicationTable)
            {
                if (replacedMacAddress != null && _communicationTable.Remove(replacedMacAddress, out var replaced))
                {
                    replaced.Dispose();
                }

                _communicationTable[camera.MacAddress] = communication;
                _refreshTimer ??= new Timer(_ => Refresh(store, CommunicationsOf(null)), null, RefreshInterval, RefreshInterval);
                StartVideo(store);
            }

            result = new CameraConnectedAction { Camera = camera, Information = ToInformation(document), ReplacedMacAddress = replacedMacAddress };
        }
        catch (Exception e)
        {
            // Any failure, refused credentials or no answer alike, ends the connect with a message.
            communication?.Dispose();
            result = new CameraConnectionFailedAction { Message = e.Message };
        }

        Dispatch(store, result);
    }

    /// <summary>
    /// The communications of one camera, or of all when no MAC is given.
    /// </summary>
    private List<KeyValuePair<string, ICameraCommunication>> CommunicationsOf(string? macAddress)
    {
        lock (_lockCommunicationTable)
        {
            return _communicationTable.Where(c => macAddress == null || c.Key == macAddress).ToList();
        }
    }

    /// <summary>
    /// Reads the cameras' information again; a camera that does not answer is reported with no
    /// information. A tick is skipped while the previous one still waits for answers.
    /// </summary>
    private async void Refresh(IStore<State> store, List<KeyValuePair<string, ICameraCommunication>> communications)
    {
        if (Interlocked.Exchange(ref _isRefreshing, 1) == 1)
        {
            return;
        }

        try
        {
            await Task.WhenAll(communications.Select(async c =>
            {
                CameraInformation? information = null;
                try
                {
                    information = ToInformation(await c.Value.ReadInformation().ConfigureAwait(false));
                }
                catch (Exception)
                {
                    // No answer: reported with no information.
                }

                Dispatch(store, new CameraInformationReceivedAction { MacAddress = c.Key, Information = information });
            })).ConfigureAwait(false);
        }
        finally
        {
            Interlocked.Exchange(ref _isRefreshing, 0);
        }
    }

    private void Dispatch(IStore<State> store, IAction action)
    {
        if (_context != null)
        {
            _context.Post(_ => store.Dispatch(action), null);
        }
        else
        {
            store.Dispatch(action);
        }
    }
}
