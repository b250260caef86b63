/*
 * View model for four numbered assign buttons and a popup that lists what each button is set to,
 * kept in sync with a Redux store. Two subscriptions watch the application and information slices
 * of the state, and both paths end in UpdateAssignButtonCanControl, which recomputes every enabled
 * flag and popup label. It only enables anything when the selected group has exactly one
 * controlled camera that is connectable and has an entry in the camera information table. A button
 * click parses the number passed in from the view and dispatches AssignButtonClickedAction, and
 * the popup can only be open while CanControl is true.
 */
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace MultiCameraController.ViewModels
{
    public class CameraOperationAssignButtonViewModel : BindableBase
    {
        /// <summary>
        /// Read again on every recalculation and used as the dispatch target for button clicks.
        /// </summary>
        private readonly IStore<State> _store;

        private bool _canControl;
        public bool CanControl
        {
            get => _canControl;
            set
            {
                SetProperty(ref _canControl, value);
                // Assigning the property to itself re-runs its guarded setter, so when CanControl
                // turns false an open popup is forced closed; when it turns true the current
                // visibility is kept.
                IsVisibleFuncDisplay = IsVisibleFuncDisplay;
            }
        }

        private bool _canClickAssignButton1;
        public bool CanClickAssignButton1
        {
            get => _canClickAssignButton1;
            set => SetProperty(ref _canClickAssignButton1, value);
        }

        private bool _canClickAssignButton2;
        public bool CanClickAssignButton2
        {
            get => _canClickAssignButton2;
            set => SetProperty(ref _canClickAssignButton2, value);
        }

        private bool _canClickAssignButton3;
        public bool CanClickAssignButton3
        {
            get => _canClickAssignButton3;
            set => SetProperty(ref _canClickAssignButton3, value);
        }

        private bool _canClickAssignButton4;
        public bool CanClickAssignButton4
        {
            get => _canClickAssignButton4;
            set => SetProperty(ref _canClickAssignButton4, value);
        }

        private bool _canClickFuncDisplayButton;
        public bool CanClickFuncDisplayButton
        {
            get => _canClickFuncDisplayButton;
            set => SetProperty(ref _canClickFuncDisplayButton, value);
        }

        private string? _funcDisplayAssignButton1;
        public string? FuncDisplayAssignButton1
        {
            get => _funcDisplayAssignButton1;
            set => SetProperty(ref _funcDisplayAssignButton1, value);
        }

        private string? _funcDisplayAssignButton2;
        public string? FuncDisplayAssignButton2
        {
            get => _funcDisplayAssignButton2;
            set => SetProperty(ref _funcDisplayAssignButton2, value);
        }

        private string? _funcDisplayAssignButton3;
        public string? FuncDisplayAssignButton3
        {
            get => _funcDisplayAssignButton3;
            set => SetProperty(ref _funcDisplayAssignButton3, value);
        }

        private string? _funcDisplayAssignButton4;
        public string? FuncDisplayAssignButton4
        {
            get => _funcDisplayAssignButton4;
            set => SetProperty(ref _funcDisplayAssignButton4, value);
        }

        private bool _isVisibleFuncDisplay;
        public bool IsVisibleFuncDisplay
        {
            get => _isVisibleFuncDisplay;
            set
            {
                // Visibility can be true only while control is allowed; any other request stores
                // false, e.g. setting true while CanControl is false leaves the popup closed.
                if (value is true && CanControl)
                {
                    SetProperty(ref _isVisibleFuncDisplay, value);
                }
                else
                {
                    SetProperty(ref _isVisibleFuncDisplay, false);
                }
            }
        }

        private DelegateCommand? _onShowFuncDisplayClicked;
        public DelegateCommand OnShowFuncDisplayClicked =>
            _onShowFuncDisplayClicked ??= new(() => IsVisibleFuncDisplay = !IsVisibleFuncDisplay);

        private DelegateCommand? _onAssignFuncDisplayPopupPreviewMouseWheel;
        /// <summary>
        /// A mouse-wheel preview event on the popup closes it.
        /// </summary>
        public DelegateCommand OnAssignFuncDisplayPopupPreviewMouseWheel =>
            _onAssignFuncDisplayPopupPreviewMouseWheel ??= new(() => IsVisibleFuncDisplay = false);


        private DelegateCommand<string>? _onAssignButtonClicked;
        public DelegateCommand<string> OnAssignButtonClicked =>
            _onAssignButtonClicked ??= new(ExecuteAssign);

        public CameraOperationAssignButtonViewModel(IStore<State> store)
        {
            _store = store;

            // The anonymous-type key makes this fire only when ApplicationState differs from the
            // previous emission, not on every store change.
            _store
                .DistinctUntilChanged(state => new
                {
                    state.ApplicationState,
                })
                .Subscribe(_ => StateChanged());

            // Same filtering for InformationState, which holds the per-camera information table.
            _store
                .DistinctUntilChanged(state => new
                {
                    state.InformationState,
                })
                .Subscribe(_ => InfoStateChanged());

            // Computes the initial flags and labels from the store's current state at
            // construction.
            UpdateAssignButtonCanControl();
        }

        private void ExecuteAssign(string number)
        {
            // A parameter that isn't an integer is ignored and nothing is dispatched.
            if (int.TryParse(number, out int buttonNumber))
            {
                _store.Dispatch(new AssignButtonClickedAction { Number = buttonNumber });
            }
        }

        private void StateChanged()
        {
            var state = _store.GetState().ApplicationState;
            // Only changes to the group list or camera list trigger a recompute; other application
            // state changes are ignored here.
            if (state.GroupList.IsChanged || state.CameraList.IsChanged)
            {
                UpdateAssignButtonCanControl();
            }
        }

        private void InfoStateChanged()
        {
            var state = _store.GetState();
            // Single requires exactly one selected group and throws if there are none or several;
            // the controlled cameras are then taken from that group.
            List<GroupCamera> controlCameraList =
                state.ApplicationState.GroupList.Entity
                    .Single(g => g.IsSelected)
                    .GroupCameraList
                    .Where(c => c.DoesControl)
                    .ToList();

            if (controlCameraList.Count() == 1)
            {
                var target = controlCameraList.First();
                var cameraState =
                    state.ApplicationState.CameraList.Entity
                        .SingleOrDefault(c => c.MacAddress == target.MacAddress)?.State;
                // Recomputes only when the single controlled camera is connectable, has
                // information, and its assign-button data itself changed; otherwise the current
                // flags are left as they are.
                if (
                    target.MacAddress is not null
                    && state.InformationState.CameraInformationTable.TryGetValue(target.MacAddress, out var info)
                    && cameraState == CameraState.Connectable
                    && info.AssignButton.IsChanged)
                {
                    UpdateAssignButtonCanControl();
                }
            }
        }

        private void UpdateAssignButtonCanControl()
        {
            var state = _store.GetState();
            // Same lookup as InfoStateChanged: the cameras marked for control in the one selected
            // group.
            List<GroupCamera> controlCameraList =
                state.ApplicationState.GroupList.Entity
                    .Single(g => g.IsSelected)
                    .GroupCameraList
                    .Where(c => c.DoesControl)
                    .ToList();

            // Zero or several controlled cameras fall to the else branch, which disables
            // everything.
            if (controlCameraList.Count() == 1)
            {
                var target = controlCameraList.First();
                var cameraState =
                    state.ApplicationState.CameraList.Entity
                        .SingleOrDefault(c => c.MacAddress == target.MacAddress)?.State;
                // The camera must have a MAC address, an information-table entry and the
                // Connectable state; failing any of these disables all controls.
                if (
                    target.MacAddress is not null
                    && state.InformationState.CameraInformationTable.TryGetValue(target.MacAddress, out var info)
                    && cameraState == CameraState.Connectable)
                {
                    // Control is allowed only when the dependency check for the assign-button
                    // function reports Enable.
                    CanControl = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.AssignButton)
                        == CanUseStatus.Enable;
                    CanClickFuncDisplayButton = CanControl;
                    // Labels are refreshed only on this path, so when control is off the previous
                    // popup text stays in place.
                    if (CanControl)
                    {
                        CanClickAssignButton1 = IsEnableAssignButton(info, 1);
                        CanClickAssignButton2 = IsEnableAssignButton(info, 2);
                        CanClickAssignButton3 = IsEnableAssignButton(info, 3);
                        CanClickAssignButton4 = IsEnableAssignButton(info, 4);
                        UpdateFuncDisplayAssignButtonName(info);
                    }
                    else
                    {
                        CanClickAssignButton1 = false;
                        CanClickAssignButton2 = false;
                        CanClickAssignButton3 = false;
                        CanClickAssignButton4 = false;
                    }
                }
                else
                {
                    CanControl = false;
                    CanClickFuncDisplayButton = false;
                    CanClickAssignButton1 = false;
                    CanClickAssignButton2 = false;
                    CanClickAssignButton3 = false;
                    CanClickAssignButton4 = false;
                }
            }
            else
            {
                CanControl = false;
                CanClickFuncDisplayButton = false;
                CanClickAssignButton1 = false;
                CanClickAssignButton2 = false;
                CanClickAssignButton3 = false;
                CanClickAssignButton4 = false;
            }
        }

        /// <summary>
        /// Inclusive range check against the camera's reported limits, e.g. Min 1 and Max 3 enable
        /// buttons 1 to 3 and disable 4.
        /// </summary>
        private bool IsEnableAssignButton(CameraInformation info, int number)
            => info.AssignButton.Entity.Min <= number
                && number <= info.AssignButton.Entity.Max;

        /// <summary>
        /// Fills all four popup labels; out-of-range buttons get an empty label.
        /// </summary>
        private void UpdateFuncDisplayAssignButtonName(CameraInformation info)
        {
            FuncDisplayAssignButton1 = CreateFuncDisplayAssignButtonName(info, 1);
            FuncDisplayAssignButton2 = CreateFuncDisplayAssignButtonName(info, 2);
            FuncDisplayAssignButton3 = CreateFuncDisplayAssignButtonName(info, 3);
            FuncDisplayAssignButton4 = CreateFuncDisplayAssignButtonName(info, 4);
        }

        private string CreateFuncDisplayAssignButtonName(CameraInformation info, int n)
        {
            // Builds the label from a "(n)" prefix: with n 2, an out-of-range button gives an
            // empty string, a missing name gives "(2)", a name found in the table gives "(2)" plus
            // its display text, and an unknown name gives "(2)" plus the raw name.
            var result = $"({n})";
            if (!IsEnableAssignButton(info, n))
            {
                return string.Empty;
            }
            if (!info.AssignButton.Entity.Name.TryGetValue(n, out var name))
            {
                return result;
            }
            if (!AssignFunctionName.NameTable.TryGetValue(name, out var displayText))
            {
                return result + name;
            }
            return result + displayText;
        }
    }
}
