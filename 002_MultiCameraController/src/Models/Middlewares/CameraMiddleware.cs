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
public class CameraMiddleware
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
                    return next(action);
            }
        };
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
