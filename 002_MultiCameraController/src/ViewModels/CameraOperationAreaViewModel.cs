/*
 * Keeps a camera operation panel in step with a Redux store, in both directions. Toggle commands
 * bound in the view turn a non-null bool into a visibility action and hand it to the store; the
 * view model never sets its own visibility properties from those commands. Store subscriptions set
 * up in the constructor watch the application state and the selected operation tab, then copy
 * store values into bindable bool properties. Each setter goes through SetProperty, so the view is
 * notified only for properties whose value actually changes. The store is the single source of
 * truth, and the local fields are only a projection of it.
 */
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using System;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// Exposes one visibility flag per operation area and one flag per tab. All of them are written
    /// only from store updates or from their public setters.
    /// </summary>
    public class CameraOperationAreaViewModel : BindableBase
    {
        /// <summary>
        /// The injected store is used for reading (GetState, subscriptions) and for writing
        /// (Dispatch); every command and both subscriptions share this one instance.
        /// </summary>
        private readonly IStore<State> _store;
        /// <summary>
        /// Starts false, like the add-on flag below, while the basic tab flag starts true, so the
        /// basic tab counts as selected until the store reports a tab.
        /// </summary>
        private bool _isDetailOperationTabSelected;
        private bool _isAddOnOperationTabSelected;

        /// <summary>
        /// Subscribing in the constructor means the properties follow the store for as long as the
        /// store keeps emitting; nothing here unsubscribes.
        /// </summary>
        public CameraOperationAreaViewModel(IStore<State> store)
        {
            _store = store;

            // DistinctUntilChanged compares anonymous objects, which compare their members with
            // Equals, so a new state goes through only when ApplicationState differs from the last
            // one seen. The emitted value is discarded because StateChanged reads the store again.
            _store.DistinctUntilChanged(state => new { state.ApplicationState }).Subscribe(_ =>
            {
                StateChanged();
            });

            // This is a separate stream keyed on the tab wrapper alone, so a tab change updates
            // the three tab flags even if the visibility wrapper has not changed. Here the emitted
            // state is used directly, reading its Entity.
            _store.DistinctUntilChanged(state => new { state.ApplicationState.CameraOperationTabSelected }).Subscribe(state =>
            {
                UpdateCameraOperationTabSelected(state.ApplicationState.CameraOperationTabSelected.Entity);
            });
        }

        /// <summary>
        /// Each command is created the first time its getter is read and then cached in one of
        /// these fields, so repeated bindings get the same instance.
        /// </summary>
        private DelegateCommand<bool?>? _onPtzfVisibleChanged;
        private DelegateCommand<bool?>? _onPresetVisibleChanged;
        private DelegateCommand<bool?>? _onExposureVisibleChanged;
        private DelegateCommand<bool?>? _onWhiteBalanceVisibleChanged;
        private DelegateCommand<bool?>? _onTraceVisibleChanged;
        private DelegateCommand<bool?>? _onCustomPictureVisibleChanged;
        private DelegateCommand<bool?>? _onWhiteBalanceDetailVisibleChanged;
        private DelegateCommand<bool?>? _onImageDetailVisibleChanged;
        private DelegateCommand<bool?>? _onExposureDetailVisibleChanged;
        private DelegateCommand<bool?>? _onOtherFunctionVisibleChanged;
        private DelegateCommand<bool?>? _onOSDMenuVisibleChanged;
        private DelegateCommand<bool?>? _onMediaRecordingVisibleChanged;
        private DelegateCommand<bool?>? _onAssignButtonVisibleChanged;
        private DelegateCommand<bool?>? _onFocusVisibleChanged;
        private DelegateCommand<bool?>? _onCropVisibleChanged;
        private DelegateCommand<bool?>? _onPtzfAddOnVisibleChanged;
        private DelegateCommand<bool?>? _onAutoTrackingVisibleChanged;
        private DelegateCommand<bool?>? _onCropAddOnVisibleChanged;
        private DelegateCommand<bool?>? _onAutoLoopVisibleChanged;

        /// <summary>
        /// Each area starts visible (true), so the whole panel shows until a store update with
        /// IsChanged set copies the real values in.
        /// </summary>
        private bool _isPtzfVisible = true;
        private bool _isPresetVisible = true;
        private bool _isExposureVisible = true;
        private bool _isWhiteBalanceVisible = true;
        private bool _isTraceVisible = true;
        private bool _isCustomPictureVisible = true;
        private bool _isWBColorMatrixVisible = true;
        private bool _isImageDetailVisible = true;
        private bool _isExposureDetailVisible = true;
        private bool _isOtherFunctionVisible = true;
        private bool _isOSDMenuVisible = true;
        private bool _isMediaRecordingVisible = true;
        private bool _isAssignButtonVisible = true;
        private bool _isFocusVisible = true;
        private bool _isCropVisible = true;
        private bool _isPtzfAddOnVisible = true;
        private bool _isAutoTrackingVisible = true;
        private bool _isCropAddOnVisible = true;
        private bool _isAutoLoopVisible = true;
        /// <summary>
        /// Paired with the two tab fields above, so exactly one tab reads as selected before the
        /// first store emission.
        /// </summary>
        private bool _isBasicOperationTabSelected = true;
        /// <summary>
        /// Like every property below, the setter uses SetProperty, which stores the value and
        /// raises PropertyChanged only when it differs from the current one. Writing the same value
        /// again is a no-op for the view.
        /// </summary>
        public bool IsPtzfVisible
        {
            get { return _isPtzfVisible; }
            set { SetProperty(ref _isPtzfVisible, value); }
        }
        public bool IsPresetVisible
        {
            get { return _isPresetVisible; }
            set { SetProperty(ref _isPresetVisible, value); }
        }
        public bool IsExposureVisible
        {
            get { return _isExposureVisible; }
            set { SetProperty(ref _isExposureVisible, value); }
        }
        public bool IsWhiteBalanceVisible
        {
            get { return _isWhiteBalanceVisible; }
            set { SetProperty(ref _isWhiteBalanceVisible, value); }
        }
        public bool IsTraceVisible
        {
            get { return _isTraceVisible; }
            set { SetProperty(ref _isTraceVisible, value); }
        }
        public bool IsCustomPictureVisible
        {
            get { return _isCustomPictureVisible; }
            set { SetProperty(ref _isCustomPictureVisible, value); }
        }
        /// <summary>
        /// The name differs from its source: UpdateCameraOperationAreaVisibility fills this from
        /// IsWhiteBalanceDetailOperationVisible. It pairs with the
        /// OnWhiteBalanceDetailVisibleChanged command, not with a command of the same name.
        /// </summary>
        public bool IsWBColorMatrixVisible
        {
            get { return _isWBColorMatrixVisible; }
            set { SetProperty(ref _isWBColorMatrixVisible, value); }
        }
        public bool IsImageDetailVisible
        {
            get { return _isImageDetailVisible; }
            set { SetProperty(ref _isImageDetailVisible, value); }
        }
        public bool IsExposureDetailVisible
        {
            get { return _isExposureDetailVisible; }
            set { SetProperty(ref _isExposureDetailVisible, value); }
        }
        public bool IsOtherFunctionVisible
        {
            get { return _isOtherFunctionVisible; }
            set { SetProperty(ref _isOtherFunctionVisible, value); }
        }
        public bool IsOSDMenuVisible
        {
            get { return _isOSDMenuVisible; }
            set { SetProperty(ref _isOSDMenuVisible, value); }
        }

        public bool IsMediaRecordingVisible
        {
            get { return _isMediaRecordingVisible; }
            set { SetProperty(ref _isMediaRecordingVisible, value); }
        }

        public bool IsAssignButtonVisible
        {
            get { return _isAssignButtonVisible; }
            set { SetProperty(ref _isAssignButtonVisible, value); }
        }

        public bool IsFocusVisible
        {
            get { return _isFocusVisible; }
            set { SetProperty(ref _isFocusVisible, value); }
        }

        public bool IsCropVisible
        {
            get { return _isCropVisible; }
            set { SetProperty(ref _isCropVisible, value); }
        }
        public bool IsPtzfAddOnVisible
        {
            get { return _isPtzfAddOnVisible; }
            set { SetProperty(ref _isPtzfAddOnVisible, value); }
        }
        public bool IsAutoTrackingVisible
        {
            get { return _isAutoTrackingVisible; }
            set { SetProperty(ref _isAutoTrackingVisible, value); }
        }
        public bool IsCropAddOnVisible
        {
            get { return _isCropAddOnVisible; }
            set { SetProperty(ref _isCropAddOnVisible, value); }
        }
        public bool IsAutoLoopVisible
        {
            get { return _isAutoLoopVisible; }
            set { SetProperty(ref _isAutoLoopVisible, value); }
        }
        /// <summary>
        /// The three tab flags are public setters too, but UpdateCameraOperationTabSelected
        /// overwrites them on the next tab change in the store.
        /// </summary>
        public bool IsBasicOperationTabSelected
        {
            get { return _isBasicOperationTabSelected; }
            set { SetProperty(ref _isBasicOperationTabSelected, value); }
        }
        /// <summary>
        /// Backed by a field declared at the top of the class; its default false is what the view
        /// sees first.
        /// </summary>
        public bool IsDetailOperationTabSelected
        {
            get { return _isDetailOperationTabSelected; }
            set { SetProperty(ref _isDetailOperationTabSelected, value); }
        }
        public bool IsAddOnOperationTabSelected
        {
            get { return _isAddOnOperationTabSelected; }
            set { SetProperty(ref _isAddOnOperationTabSelected, value); }
        }

        /// <summary>
        /// Every toggle command below follows this same shape and differs only in the action type
        /// it dispatches. It does not touch IsPtzfVisible; that property changes only when the
        /// resulting store state reaches StateChanged.
        /// </summary>
        public DelegateCommand<bool?> OnPtzfVisibleChanged
        {
            get
            {
                // The ??= operator builds the DelegateCommand only when the field is still null,
                // so the lambda and its captured store are created once per view model.
                return _onPtzfVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    // A null parameter dispatches nothing, so the store sees only real true or
                    // false values.
                    if (isVisible != null)
                    {
                        // The nullable bool is cast after the null check, so the cast cannot throw
                        // here. Example: a parameter of false dispatches an action with IsVisible
                        // false.
                        _store.Dispatch(new PtzfOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnPresetVisibleChanged
        {
            get
            {
                return _onPresetVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new PresetOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnExposureVisibleChanged
        {
            get
            {
                return _onExposureVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new ExposureOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnWhiteBalanceVisibleChanged
        {
            get
            {
                return _onWhiteBalanceVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new WhiteBalanceOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnTraceVisibleChanged
        {
            get
            {
                return _onTraceVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new TraceOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnCustomPictureVisibleChanged
        {
            get
            {
                return _onCustomPictureVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new CustomPictureVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        /// <summary>
        /// This command dispatches the white balance detail action, whose visibility comes back
        /// through IsWhiteBalanceDetailOperationVisible into IsWBColorMatrixVisible.
        /// </summary>
        public DelegateCommand<bool?> OnWhiteBalanceDetailVisibleChanged
        {
            get
            {
                return _onWhiteBalanceDetailVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new WhiteBalanceDetailOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnImageDetailVisibleChanged
        {
            get
            {
                return _onImageDetailVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new ImageDetailOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnExposureDetailVisibleChanged
        {
            get
            {
                return _onExposureDetailVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new ExposureDetailOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnOtherFunctionVisibleChanged
        {
            get
            {
                return _onOtherFunctionVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new OtherFunctionOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnOSDMenuVisibleChanged
        {
            get
            {
                return _onOSDMenuVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new OSDMenuOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnMediaRecordingVisibleChanged
        {
            get
            {
                return _onMediaRecordingVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new MediaRecordingOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnAssignButtonVisibleChanged
        {
            get
            {
                return _onAssignButtonVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new AssignButtonOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnFocusVisibleChanged
        {
            get
            {
                return _onFocusVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new FocusOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        public DelegateCommand<bool?> OnCropVisibleChanged
        {
            get
            {
                return _onCropVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new CropOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }
        /// <summary>
        /// The add-on commands dispatch their own action types, separate from the plain PTZF and
        /// crop commands, and map back to separate state fields (IsAddonPtzfOperationVisible,
        /// IsAddonCropOperationVisible).
        /// </summary>
        public DelegateCommand<bool?> OnPtzfAddOnVisibleChanged
        {
            get
            {
                return _onPtzfAddOnVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new PtzfAddOnOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }
        public DelegateCommand<bool?> OnAutoTrackingVisibleChanged
        {
            get
            {
                return _onAutoTrackingVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new AutoTrackingOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }
        public DelegateCommand<bool?> OnCropAddOnVisibleChanged
        {
            get
            {
                return _onCropAddOnVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new CropAddOnOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }
        /// <summary>
        /// This is the last of the nineteen toggle commands; there is one for each visibility
        /// property above.
        /// </summary>
        public DelegateCommand<bool?> OnAutoLoopVisibleChanged
        {
            get
            {
                return _onAutoLoopVisibleChanged ??= new DelegateCommand<bool?>((isVisible) =>
                {
                    if (isVisible != null)
                    {
                        _store.Dispatch(new AutoLoopOperationVisibilityChangedAction
                        {
                            IsVisible = (bool)isVisible
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Runs on every distinct ApplicationState. It reads the current state from the store
        /// instead of using the emitted value, so it acts on whatever state the store holds at call
        /// time.
        /// </summary>
        private void StateChanged()
        {
            // The IsChanged flag on the visibility wrapper gates the copy. An ApplicationState
            // change that leaves the flag false, such as one that only touches the tab, leaves all
            // nineteen visibility properties as they were.
            if (_store.GetState().ApplicationState.CameraOperationVisibility.IsChanged)
            {
                // GetState is called a second time here, so the Entity copied is the store's
                // current one at this point.
                UpdateCameraOperationAreaVisibility(_store.GetState().ApplicationState.CameraOperationVisibility.Entity);
            }
        }

        /// <summary>
        /// Copies all nineteen flags in a fixed order, one setter per flag. The view may see a
        /// separate PropertyChanged for each changed flag, for example two events if only PTZF and
        /// preset changed, rather than one combined update.
        /// </summary>
        private void UpdateCameraOperationAreaVisibility(CameraOperationVisibility visibility)
        {
            IsPtzfVisible = visibility.IsPtzfOperationVisible;
            IsPresetVisible = visibility.IsPresetOperationVisible;
            IsExposureVisible = visibility.IsExposureOperationVisible;
            IsWhiteBalanceVisible = visibility.IsWhiteBalanceOperationVisible;
            IsTraceVisible = visibility.IsTraceOperationVisible;
            IsCustomPictureVisible = visibility.IsCustomPictureOperationVisible;
            // This is the one place where the white balance detail state feeds the color matrix
            // property.
            IsWBColorMatrixVisible = visibility.IsWhiteBalanceDetailOperationVisible;
            IsImageDetailVisible = visibility.IsImageDetailOperationVisible;
            IsExposureDetailVisible = visibility.IsExposureDetailOperationVisible;
            IsOtherFunctionVisible = visibility.IsOtherFunctionOperationVisible;
            IsOSDMenuVisible = visibility.IsOSDMenuOperationVisible;
            IsMediaRecordingVisible = visibility.IsMediaRecordingOperationVisible;
            IsAssignButtonVisible = visibility.IsAssignButtonOperationVisible;
            IsFocusVisible = visibility.IsFocusOperationVisible;
            IsCropVisible = visibility.IsCropOperationVisible;
            // The add-on and app flags use different names in the state (Addon, App) from the
            // properties that receive them.
            IsPtzfAddOnVisible = visibility.IsAddonPtzfOperationVisible;
            IsAutoTrackingVisible = visibility.IsAutoTrackingAppOperationVisible;
            IsCropAddOnVisible = visibility.IsAddonCropOperationVisible;
            IsAutoLoopVisible = visibility.IsAutoLoopAppOperationVisible;
        }

        /// <summary>
        /// Sets each tab flag from a direct equality test, so for Basic, Detail or AddOn exactly
        /// one flag is true. A value matching none of the three clears all three.
        /// </summary>
        private void UpdateCameraOperationTabSelected(CameraOperationTab selected)
        {
            // Worked example: if selected is Detail, this sets Basic to false, the next line sets
            // Detail to true and the last sets AddOn to false. Only the flags whose value actually
            // changed raise PropertyChanged.
            IsBasicOperationTabSelected = selected == CameraOperationTab.Basic;
            IsDetailOperationTabSelected = selected == CameraOperationTab.Detail;
            IsAddOnOperationTabSelected = selected == CameraOperationTab.AddOn;
        }
    }

}
