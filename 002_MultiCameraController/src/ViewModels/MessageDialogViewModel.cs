/*
 * Backs a Prism message dialog. OnDialogOpened reads the message text, a button layout and a
 * message kind from the dialog parameters, and the setters for the layout and kind derive button
 * visibility, captions and the window title. The two button commands map the current layout to a
 * ButtonResult and raise RequestClose with it, which the dialog service uses to close the window.
 * The default-button flags are computed from the left button's visibility, so they change only
 * when that visibility is set.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using MultiCameraController.Models.States;
using System;
using System.Windows;

namespace MultiCameraController.ViewModels
{
    public class MessageDialogViewModel : BindableBase, IDialogAware
    {
        private string _message;
        /// <summary>
        /// Raised only by CloseDialog. Prism's dialog service subscribes to it and closes the
        /// window with the given result.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        private MessageButtonType _messageButtonType;

        public MessageButtonType MessageButtonType
        {
            get { return _messageButtonType; }
            // Besides storing the value, this setter configures the buttons: Ok shows only the
            // right button, and OkCancel shows both. Any other value leaves the earlier button
            // settings unchanged.
            set
            {
                SetProperty(ref _messageButtonType, value);
                switch (value)
                {
                    case MessageButtonType.Ok:
                        Ok();
                        break;
                    case MessageButtonType.OkCancel:
                        OkCancel();
                        break;
                }
            }
        }

        private Visibility _leftButtonVisibility;

        public Visibility LeftButtonVisibility
        {
            get { return _leftButtonVisibility; }
            // Both default-button flags are read from this field, so they are re-announced here to
            // keep the view's default-button bindings current.
            set
            {
                SetProperty(ref _leftButtonVisibility, value);
                RaisePropertyChanged(nameof(IsLeftButtonDefault));
                RaisePropertyChanged(nameof(IsRightButtonDefault));
            }
        }

        private string _leftButtonText;

        public string LeftButtonText
        {
            get { return _leftButtonText; }
            set { SetProperty(ref _leftButtonText, value); }
        }

        /// <summary>
        /// True exactly when the left button is shown, and IsRightButtonDefault is its negation, so
        /// one button is always the default. For example, the Ok layout hides the left button,
        /// which makes the right button the default.
        /// </summary>
        public bool IsLeftButtonDefault
        {
            get { return _leftButtonVisibility == Visibility.Visible; }
        }

        private Visibility _rightButtonVisibility;

        public Visibility RightButtonVisibility
        {
            get { return _rightButtonVisibility; }
            set { SetProperty(ref _rightButtonVisibility, value); }
        }

        private string _rightButtonText;

        public string RightButtonText
        {
            get { return _rightButtonText; }
            set { SetProperty(ref _rightButtonText, value); }
        }

        public bool IsRightButtonDefault
        {
            get { return _leftButtonVisibility != Visibility.Visible; }
        }

        private MessageType _messageType;

        public MessageType MessageType
        {
            get { return _messageType; }
            // Title has no public setter and is set only here, from the localized resource for the
            // kind. An unlisted kind throws after the field has already been stored.
            set
            {
                SetProperty(ref _messageType, value);
                string titleName;
                switch (value)
                {
                    case MessageType.Error: titleName = Properties.Resources.error; break;
                    case MessageType.Warning: titleName = Properties.Resources.warning; break;
                    case MessageType.Confirm: titleName = Properties.Resources.confirm; break;
                    default: throw new Exception("Unknown message type.");
                }
                Title = titleName;
            }
        }

        private DelegateCommand _onLeftButtonClicked;

        /// <summary>
        /// Created on first access and then cached. The left button is visible only in the OkCancel
        /// layout, where it yields OK. Yes is the result for any other layout.
        /// </summary>
        public DelegateCommand OnLeftButtonClicked => _onLeftButtonClicked ?? (
            _onLeftButtonClicked = new DelegateCommand(() =>
            {
                var result = _messageButtonType == MessageButtonType.OkCancel ? ButtonResult.OK : ButtonResult.Yes;
                CloseDialog(result);
            })
        );

        private DelegateCommand _onRightButtonClicked;

        /// <summary>
        /// In the Ok layout this is the only button, so it means OK. In OkCancel it means Cancel.
        /// </summary>
        public DelegateCommand OnRightButtonClicked => _onRightButtonClicked ?? (
            _onRightButtonClicked = new DelegateCommand(() =>
            {
                var result = _messageButtonType switch
                {
                    MessageButtonType.Ok => ButtonResult.OK,
                    MessageButtonType.OkCancel => ButtonResult.Cancel,
                    _ => throw new Exception("Unknown button type")
                };
                CloseDialog(result);
            })
        );

        private string _title;

        public string Title
        {
            get { return _title; }
            private set { SetProperty(ref _title, value); }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// These keys must match the ones the caller uses when it opens the dialog. MessageType is
        /// set last, so an unknown kind throws after the message and buttons have already been
        /// applied.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            Message = parameters.GetValue<string>("message");
            MessageButtonType = parameters.GetValue<MessageButtonType>("button-type");
            MessageType = parameters.GetValue<MessageType>("message-type");
        }

        private void Ok()
        {
            LeftButtonVisibility = Visibility.Hidden;
            RightButtonVisibility = Visibility.Visible;
            RightButtonText = Properties.Resources.ok;
        }

        private void OkCancel()
        {
            LeftButtonVisibility = Visibility.Visible;
            LeftButtonText = Properties.Resources.ok;
            RightButtonVisibility = Visibility.Visible;
            RightButtonText = Properties.Resources.cancel;
        }

        private void CloseDialog(ButtonResult button)
        {
            RequestClose?.Invoke(new DialogResult(button));
        }
    }
}
