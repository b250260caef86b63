/*
 * Exercises the control settings window and its child view models on a store from
 * Stores.CreateStore, with the two nested classes replacing Prism's dialog service and the file
 * dialog service so that no window opens. Dialogs runs the test's own delegate instead of showing
 * a dialog, which lets the export and import test build and click through the dialog view models
 * inline. FileDialogs answers every open or save with one fixed path. Where a view model holds WPF
 * types, the tests dispatch its actions directly. Settings are read back from ApplicationState, or
 * from the CameraStandIn's document after WaitFor.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Interactions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using MultiCameraController.ViewModels.JoystickKeyAssignment;
using Prism.Events;
using Prism.Services.Dialogs;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// The control settings window, its key assignment, direction and icon settings, the import and
/// export of the settings and the save of the cameras' settings, through the program's store and
/// the view models that hold no WPF type (the joystick key assignment and save lists hold WPF
/// types: their tests dispatch what they dispatch).
/// </summary>
public class SettingsTests
{
    [Fact]
    public void ControlSettingWindowOpensSwitchesTabsAndCloses()
    {
        var store = Stores.CreateStore();
        var events = new EventAggregator();
        // An empty file name suffices because no file dialog is used in this test.
        var window = new ControlSettingWindowViewModel(store, events, new Dialogs(), new FileDialogs(string.Empty));
        var tabClicks = 0;
        // Counts the tab click events the window publishes through the aggregator; the two tab
        // changes below are expected to yield one event.
        events.GetEvent<PubSubEvent<ControlSettingWindowTabClickedEvent>>().Subscribe(_ => tabClicks++);
        IDialogResult? result = null;
        // Captures the result the window passes when it asks to close.
        window.RequestClose += r => result = r;

        // The joystick key assignment view model dispatches the opening when the window builds it.
        store.Dispatch(new ControlSettingWindowOpeningAction());
        Assert.True(store.GetState().ApplicationState.IsControlSettingWindowOpening.Entity);
        window.TabPage = 1;
        window.TabPage = 2;
        // The close command raises RequestClose with OK; OnDialogClosed then leaves the opening
        // flag false in the store, as the last assertion checks.
        window.OnCloseButtonClicked.Execute();
        window.OnDialogClosed();

        Assert.Equal(1, tabClicks);
        Assert.Equal(ButtonResult.OK, result!.Result);
        Assert.False(store.GetState().ApplicationState.IsControlSettingWindowOpening.Entity);
    }

    [Fact]
    public void KeyAssignmentKeepsTheAssignmentAndTheDeviceTypesCustomList()
    {
        var store = Stores.CreateStore();
        var type2 = FunctionJoystickKeyAssignment.CreateDefalutAssignments(JoystickKeyAssignmentDeviceType.Type2).ToList();
        // Returns the key assigned to ApplyPreset1 in a list; Single throws unless the function
        // appears exactly once.
        JoystickControllerValue Key(System.Collections.Generic.IEnumerable<FunctionJoystickKeyAssignment> list) => list.Single(a => a.Function == JoystickControllerFunction.ApplyPreset1).Key;
        // Reads Type2's entry from the per-device-type custom lists held in the store.
        System.Collections.Generic.List<FunctionJoystickKeyAssignment> Custom() => store.GetState().ApplicationState.FunctionJoystickKeyAssignmentCustomList.Entity!.Single(c => c.DeviceType == JoystickKeyAssignmentDeviceType.Type2).JoystickKeyAssignmentList;

        // What the view model dispatches: device type, custom on, one row edited, then a reset.
        store.Dispatch(new JoystickKeyAssignmentDeviceTypeChangedAction { SelectedDeviceType = JoystickKeyAssignmentDeviceType.Type2, JoystickKeyAssignmentList = type2 });
        // Turning custom on passes the list the store already holds for Type2.
        store.Dispatch(new JoystickKeyAssignmentCustomChangedAction { SelectedDeviceType = JoystickKeyAssignmentDeviceType.Type2, IsCustom = true, JoystickKeyAssignmentList = Custom() });
        // The edit moves ApplyPreset1 to Button20; it must show up both in the active assignment
        // list and in Type2's custom list.
        store.Dispatch(new JoystickKeyAssignmentChangedAction { SelectedDeviceType = JoystickKeyAssignmentDeviceType.Type2, IsCustom = true, Assignment = new FunctionJoystickKeyAssignment(JoystickControllerFunction.ApplyPreset1, JoystickControllerValue.Button20) });
        var application = store.GetState().ApplicationState;
        Assert.Equal((JoystickKeyAssignmentDeviceType.Type2, true), (application.JoystickKeyAssignmentSelectedDeviceType.Entity, application.JoystickKeyAssignmentIsButtonCustom.Entity));
        Assert.Equal(JoystickControllerValue.Button20, Key(application.FunctionJoystickKeyAssignmentList.Entity!));
        Assert.Equal(JoystickControllerValue.Button20, Key(Custom()));

        // Initializing with the default list resets the custom list, so ApplyPreset1 goes back to
        // its Type2 default key.
        store.Dispatch(new JoystickKeyAssignmentInitializeAction { SelectedDeviceType = JoystickKeyAssignmentDeviceType.Type2, IsCustom = true, JoystickKeyAssignmentList = type2 });
        Assert.Equal(Key(type2), Key(Custom()));
    }

    [Fact]
    public void AKeyTakenByAnotherFunctionIsAnErrorUntilTheOtherRowGivesItUp()
    {
        // Wraps each Type1 default in an observable row, so each row's key and error state can
        // change on its own.
        var rows = new ObservableCollection<ObservableFunctionJoystickKeyAssignment>(FunctionJoystickKeyAssignment
            .CreateDefalutAssignments(JoystickKeyAssignmentDeviceType.Type1)
            .Select(a => new ObservableFunctionJoystickKeyAssignment(a.Function, a.Key)));
        var home = rows.Single(r => r.Function == JoystickControllerFunction.ApplyPresetHome);
        var preset1 = rows.Single(r => r.Function == JoystickControllerFunction.ApplyPreset1);
        var error = new JoystickKeyAssignmentDeviceTypeModeError();

        // Gives ApplyPreset1 the key that ApplyPresetHome already holds, creating a duplicate.
        preset1.Key = home.Key;
        // Check flags the error object and both rows that share the key, and the guidance names
        // the other function, HOME.
        error.Check(preset1.Key, rows);

        Assert.True(error.IsError && preset1.IsError && home.IsError);
        Assert.Contains("HOME", preset1.Guidance);
        // Clearing the home row frees the key: Clear returns the rows it settled, preset1 then
        // home; home ends with None, and preset1 keeps Button2, the key it took from home, with
        // IsChanged false.
        var settled = error.Clear(home);
        Assert.Equal(new[] { preset1, home }, settled);
        Assert.Equal((JoystickControllerValue.Button2, JoystickControllerValue.None, false), (preset1.Key, home.Key, preset1.IsChanged));
    }

    [Fact]
    public void DirectionChoicesReachTheStore()
    {
        var store = Stores.CreateStore();
        var directions = new PanTiltDirectionConfigViewModel(store, new EventAggregator());

        // Only the button tilt and joystick zoom directions are turned off; button pan and
        // joystick PTZ speed keep their default, forward, which the assertion also checks.
        directions.OnButtonTiltDirectionChanged.Execute(false);
        directions.OnJoystickZoomDirectionChanged.Execute(false);

        var application = store.GetState().ApplicationState;
        Assert.Equal((true, false, false, true), (application.IsButtonPanDirectionForward.Entity, application.IsButtonTiltDirectionForward.Entity, application.IsJoystickZoomDirectionForward.Entity, application.IsJoystickPtzSpeedDirectionForward.Entity));
    }

    [Fact]
    public void IconChoicesReachTheStore()
    {
        var store = Stores.CreateStore();
        var icons = new InVideoIconDisplaySettingsViewModel(store, new EventAggregator());

        // Hiding the audio level icon leaves the power icon at its default, visible.
        icons.OnVisibleAudioLevelConditionChanged.Execute(false);

        Assert.Equal((true, false), (store.GetState().ApplicationState.IsVisiblePowerCondition.Entity, store.GetState().ApplicationState.IsVisibleAudioLevelCondition.Entity));
    }

    [Fact]
    public void ExportThenImportRoundTripsTheSettings()
    {
        const string Mac = "00-00-00-00-00-01";
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        // A unique file in the temp folder, so that runs cannot collide; the finally block deletes
        // it.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        // The window and the export dialog share this FileDialogs, so the export writes and the
        // import reads the same path.
        var files = new FileDialogs(path);
        var dialogs = new Dialogs();
        var events = new EventAggregator();
        var window = new ControlSettingWindowViewModel(store, events, dialogs, files);
        ExportDialogViewModel? export = null;
        ImportDialogViewModel? import = null;
        var closes = 0;
        // Opening a dialog runs this delegate, which builds the named dialog's view model and
        // clicks through it at once, so each window command returns with the dialog's work already
        // done.
        dialogs.Show = (name, parameters) =>
        {
            if (name == "ExportDialog")
            {
                export = new ExportDialogViewModel(store, files);
                export.RequestClose += _ => closes++;
                // The export view model gets the parameters the window passed; only the camera
                // list section is ticked before exporting.
                export.OnDialogOpened(parameters!);
                export.DoesExportCameraList = true;
                export.IsCheckChanged.Execute();
                export.OnExportButtonClicked.Execute();
            }
            else if (name == "ImportDialog")
            {
                import = new ImportDialogViewModel(store);
                import.RequestClose += _ => closes++;
                import.OnImportButtonClicked.Execute();
            }
        };
        // The reversed joystick pan is the state at export time; afterwards pan is flipped to
        // forward and the camera deleted, so the import has something to restore.
        store.Dispatch(new JoystickPanDirectionChangedAction { IsDirectionForward = false });

        try
        {
            window.OnExportButtonClicked.Execute();
            store.Dispatch(new JoystickPanDirectionChangedAction { IsDirectionForward = true });
            store.Dispatch(new DeleteCameraButtonClickedAction { MacAddress = Mac });
            // Built after the flip to forward and before the import, so the value it shows below
            // is what it holds after the import.
            var directions = new PanTiltDirectionConfigViewModel(store, events);
            window.OnImportButtonClicked.Execute();

            // The file holds the chosen sections only; the import brought them back and the
            // direction settings reloaded.
            Assert.Equal((true, false), (import!.CanImportCameraList, import.CanImportApplicationConfig));
            Assert.False(directions.IsJoystickPanDirectionForward);
            // One close from each dialog.
            Assert.Equal(2, closes);
            // The re-added camera appears in the camera list asynchronously, so the test waits for
            // it.
            WaitFor(() => store.GetState().ApplicationState.CameraList.Entity!.Any(c => c.MacAddress == Mac));
        }
        finally
        {
            // Runs even when an assertion fails, so no temp file is left behind.
            File.Delete(path);
        }
    }

    [Fact]
    public void SavingReturnsOnceEveryCameraAnsweredAndReportsOneThatDidNot()
    {
        using var live = new CameraStandIn("--mac 00-00-00-00-00-01");
        // Not under using: it is disposed right after registration, so it stops answering while
        // the store still lists it.
        var silent = new CameraStandIn("--mac 00-00-00-00-00-02", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, live, "admin");
        Connect(store, silent, "admin");
        silent.Dispose();

        // Each save's answer is shown, even when it repeats the last one.
        for (var save = 0; save < 2; save++)
        {
            var shown = false;
            // A fresh subscription each round, disposed at the end of the iteration; it latches
            // shown once the live camera's result is Success and marked changed, so the second
            // round proves that a repeated Success is signalled again.
            using var subscription = store.Subscribe(state => shown |= state.InformationState.CameraInformationTable["00-00-00-00-00-01"].CurrentResultSave is { IsChanged: true, Entity: ResultSave.Success });
            store.Dispatch(new SaveSettingSaveButtonClickedAction { MacAddressList = { "00-00-00-00-00-01", "00-00-00-00-00-02" } });
            WaitFor(() => shown);
        }

        Assert.True((bool)live.Document()["SaveSetting"]!);
        // The silent camera's result turns to Failure only later, once its request has failed.
        WaitFor(() => store.GetState().InformationState.CameraInformationTable["00-00-00-00-00-02"].CurrentResultSave.Entity == ResultSave.Failure);
    }

    /// <summary>Shows a dialog by running what the test does with it.</summary>
    private sealed class Dialogs : IDialogService
    {
        /// <summary>
        /// Does nothing unless a test sets it, so any other dialog is ignored.
        /// </summary>
        public Action<string, IDialogParameters?> Show { get; set; } = (_, _) => { };

        /// <summary>
        /// The callback is never invoked, so callers receive no dialog result.
        /// </summary>
        public void ShowDialog(string name, IDialogParameters? parameters, Action<IDialogResult>? callback) => Show(name, parameters);
    }

    /// <summary>A file dialog where the user always picks the same file.</summary>
    private sealed class FileDialogs(string fileName) : ICommonFileDialogService
    {
        /// <summary>
        /// Sets the fixed name and returns true, as if the user picked that file and confirmed;
        /// both overloads do the same.
        /// </summary>
        public bool ShowDialog(OpenFileDialogSettings settings)
        {
            settings.FileName = fileName;
            return true;
        }

        public bool ShowDialog(SaveFileDialogSettings settings)
        {
            settings.FileName = fileName;
            return true;
        }
    }
}
