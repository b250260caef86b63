using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Saving the cameras' settings on the cameras.
/// </summary>
public partial class CameraMiddleware
{
    /// <summary>
    /// Asks each camera to save its settings (command SaveSetting) and returns once every camera
    /// answered: the answer, with the camera's report of the save in CurrentResultSave, goes into
    /// the store; a camera that does not answer is reported as failed.
    /// </summary>
    private void SaveSettings(IStore<State> store, SaveSettingSaveButtonClickedAction action)
    {
        Task.WhenAll(action.MacAddressList.Select(async macAddress =>
        {
            IAction result;
            try
            {
                var communication = CommunicationsOf(macAddress).Single().Value;
                var document = await communication.Control("SaveSetting", JsonValue.Create(true)).ConfigureAwait(false);
                result = new CameraInformationReceivedAction { MacAddress = macAddress, Information = ToInformation(document), IsSaveAnswer = true };
            }
            catch (Exception)
            {
                result = new SaveSettingFailedAction { MacAddress = macAddress };
            }

            Dispatch(store, result);
        })).Wait();
    }
}
