using System.Linq;
using System.Text.Json;
using MultiCameraController.Actions;
using MultiCameraController.Models.Middlewares;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// The cameras' information: what a camera reported replaces its entry, each member marked
/// changed only where its value changed.
/// </summary>
public sealed partial class Reducer
{
    private InformationState ReduceInformationState(InformationState state, IAction action)
    {
        var table = state.CameraInformationTable
            .Where(e => !(action is DeleteCameraButtonClickedAction d && d.MacAddress == e.Key)
                && !(action is CameraConnectedAction c && c.ReplacedMacAddress == e.Key))
            .ToDictionary(e => e.Key, e => action is CameraInformationReceivedAction r && r.MacAddress == e.Key && r.Information != null
                ? Merge(e.Value, r.Information)
                : Merge(e.Value, null));
        if (action is CameraConnectedAction connected)
        {
            table[connected.Camera.MacAddress] = connected.Information;
        }

        ReduceSaveSettingResult(table, action);

        return new InformationState { CameraInformationTable = table };
    }

    /// <summary>
    /// A new information whose members are the received ones where their value differs from the
    /// previous one, and the previous ones, unchanged, elsewhere (everywhere when nothing was
    /// received).
    /// </summary>
    private static CameraInformation Merge(CameraInformation previous, CameraInformation? received)
    {
        var merged = new CameraInformation();
        foreach (var property in typeof(CameraInformation).GetProperties())
        {
            var type = property.PropertyType;
            var entity = type.GetProperty(nameof(DetectChanged<int>.Entity))!;
            var old = property.GetValue(previous)!;
            var value = received == null ? null : entity.GetValue(property.GetValue(received));
            var isChanged = received != null
                && JsonSerializer.Serialize(entity.GetValue(old), CameraMiddleware.JsonOptions) != JsonSerializer.Serialize(value, CameraMiddleware.JsonOptions);
            property.SetValue(merged, isChanged
                ? type.GetMethod(nameof(DetectChanged<int>.Changed))!.Invoke(old, new[] { value, ChangeType.ValueChanged })
                : type.GetMethod(nameof(DetectChanged<int>.Unchanged))!.Invoke(old, null));
        }

        return merged;
    }
}
