using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using MultiCameraController.Models.States;
using Prism.Mvvm;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    /// <summary>
    /// One row of the joystick key assignment list: a function and the input chosen for it. The
    /// view reports the user's handling of the row through the Notify methods, which raise the
    /// row's events; setting Key from code raises none of them.
    /// </summary>
    public class ObservableFunctionJoystickKeyAssignment : BindableBase
    {
        private JoystickControllerValue _key;
        private JoystickControllerValue _previousKey;
        private bool _isError;
        private bool _isEditable;
        private bool _isLastFocus;
        private Dictionary<JoystickControllerValue, string> _settingList = new();
        private string _guidance = string.Empty;

        public ObservableFunctionJoystickKeyAssignment(JoystickControllerFunction function, JoystickControllerValue key)
        {
            Function = function;
            _key = key;
            _previousKey = key;
        }

        /// <summary>The user chose another input for the row.</summary>
        public event EventHandler? FunctionSettingChanged;

        public event EventHandler? LostFocus;

        public event EventHandler? GotFocus;

        /// <summary>The user cancelled the row's pending error (Escape).</summary>
        public event EventHandler? KeyDownCancelError;

        /// <summary>The user deleted the row's input (Backspace).</summary>
        public event EventHandler? KeyDownDeleteKey;

        public JoystickControllerFunction Function { get; }

        /// <summary>The function's label, as the error guidance names it.</summary>
        public string FunctionText => typeof(JoystickControllerFunction).GetField(Function.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? Function.ToString();

        public JoystickControllerValue Key
        {
            get => _key;
            set
            {
                SetProperty(ref _key, value);
                RaisePropertyChanged(nameof(IsChanged));
            }
        }

        /// <summary>The input last committed for the row; an error is cancelled back to it.</summary>
        public JoystickControllerValue PreviousKey
        {
            get => _previousKey;
            set
            {
                SetProperty(ref _previousKey, value);
                RaisePropertyChanged(nameof(IsChanged));
            }
        }

        /// <summary>True while the row's input differs from the committed one.</summary>
        public bool IsChanged => Key != PreviousKey;

        public bool IsError
        {
            get => _isError;
            set => SetProperty(ref _isError, value);
        }

        public bool IsEditable
        {
            get => _isEditable;
            set => SetProperty(ref _isEditable, value);
        }

        public bool IsLastFocus
        {
            get => _isLastFocus;
            set => SetProperty(ref _isLastFocus, value);
        }

        /// <summary>The inputs the row offers, with their labels.</summary>
        public Dictionary<JoystickControllerValue, string> SettingList
        {
            get => _settingList;
            set => SetProperty(ref _settingList, value);
        }

        /// <summary>Why the row is in error.</summary>
        public string Guidance
        {
            get => _guidance;
            set => SetProperty(ref _guidance, value);
        }

        public void NotifyFunctionSettingChanged() => FunctionSettingChanged?.Invoke(this, EventArgs.Empty);

        public void NotifyLostFocus() => LostFocus?.Invoke(this, EventArgs.Empty);

        public void NotifyGotFocus() => GotFocus?.Invoke(this, EventArgs.Empty);

        public void NotifyKeyDownCancelError() => KeyDownCancelError?.Invoke(this, EventArgs.Empty);

        public void NotifyKeyDownDeleteKey() => KeyDownDeleteKey?.Invoke(this, EventArgs.Empty);
    }
}
