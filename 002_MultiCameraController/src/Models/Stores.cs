using CameraDiscoveryCore.Models.Middlewares;
using MultiCameraController.Models.Middlewares;
using MultiCameraController.Models.Reducers;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models;

/// <summary>
/// Builds the program's two stores; App.RegisterTypes and the tests both build them here.
/// </summary>
public static class Stores
{
    public static IStore<DiscoveryState> CreateDiscoveryStore()
    {
        return new Store<DiscoveryState>(new CameraDiscoveryCore.Models.Reducers.Reducer().Reduce, new DiscoveryState(), new DiscoveryMiddleware().DiscoveryCamera);
    }

    public static IStore<State> CreateStore()
    {
        // The joystick's middleware passes its camera moves to the rest of the chain, so it comes
        // before the camera middleware.
        return new Store<State>(new Reducer().Reduce, new State(), DeviceMiddleware.CaptureJoystick, new SettingFileMiddleware().ReadWriteSettings, new CameraMiddleware().ControlCamera);
    }
}
