using System;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;

namespace MultiCameraController.ViewModels;

/// <summary>
/// The trace-config dialog around the controlled camera's image: chooses what a click on the
/// image does, and tells the image's view model when the dialog closes.
/// </summary>
public class TraceConfigDialogViewModel : BindableBase, IDialogAware
{
    private readonly IStore<State> _store;
    private readonly IEventAggregator _eventAggregator;
    private DelegateCommand<ClickImageMode?>? _onClickModeButtonClicked;

    public TraceConfigDialogViewModel(IStore<State> store, IEventAggregator eventAggregator)
    {
        _store = store;
        _eventAggregator = eventAggregator;
    }

    public event Action<IDialogResult>? RequestClose;

    public string Title => "Trace configuration";

    public DelegateCommand<ClickImageMode?> OnClickModeButtonClicked =>
        _onClickModeButtonClicked ??= new DelegateCommand<ClickImageMode?>(mode =>
            _store.Dispatch(new TraceConfigClickModeButtonClickedAction { ClickImageMode = mode ?? ClickImageMode.Off }));

    public bool CanCloseDialog()
    {
        return true;
    }

    /// <summary>
    /// The image's view model starts with clicks moving the camera, so the dialog opens so too.
    /// </summary>
    public void OnDialogOpened(IDialogParameters parameters)
    {
        _store.Dispatch(new TraceConfigClickModeButtonClickedAction { ClickImageMode = ClickImageMode.Off });
    }

    /// <summary>
    /// The image's view model then releases its store subscriptions and its drawing timer.
    /// </summary>
    public void OnDialogClosed()
    {
        _eventAggregator.GetEvent<PubSubEvent<TraceConfigDialogEvent>>().Publish(null!);
    }
}
