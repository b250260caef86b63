// Replacement for Prism 8 with its DryIoc container (not served here): the WPF side, only what
// this project calls.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Prism.Events;
using Prism.Ioc;
using Prism.Services.Dialogs;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.DryIoc")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]

namespace Prism.DryIoc
{
    /// <summary>
    /// The application: raises Startup, builds the container, calls RegisterTypes, then CreateShell,
    /// and shows the shell.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        private readonly global::DryIoc.Container _container = new();

        public IContainerProvider Container => _container;

        /// <summary>
        /// Unlike Prism, which also registers its region, module and other services and shows the
        /// shell from an overridable OnInitialized step, this stub registers only the container,
        /// the event aggregator and the dialog service, and then shows the shell itself.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Mvvm.ViewModelLocator.Container = _container;
            _container.RegisterInstance(typeof(IContainerProvider), _container);
            _container.RegisterInstance(typeof(IEventAggregator), new EventAggregator());
            _container.RegisterInstance(typeof(IDialogService), new DialogService(_container));
            RegisterTypes(_container);
            var shell = CreateShell();
            MainWindow = shell;
            shell.Show();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();
    }

    /// <summary>Shows a registered view in a modal window whose DataContext is its view model.</summary>
    public class DialogService : IDialogService
    {
        private readonly global::DryIoc.Container _container;

        public DialogService(global::DryIoc.Container container) => _container = container;

        public void ShowDialog(string name, IDialogParameters? parameters, Action<IDialogResult>? callback)
        {
            var registration = _container.Dialogs.Single(d => d.Name == name);
            var view = (FrameworkElement)_container.Resolve(registration.View);
            var viewModel = (IDialogAware)_container.Resolve(registration.ViewModel);
            view.DataContext = viewModel;
            var window = new Window
            {
                Content = view,
                DataContext = viewModel,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ResizeMode = ResizeMode.NoResize,
            };
            window.SetBinding(Window.TitleProperty, new Binding(nameof(IDialogAware.Title)));
            // The dialog's owner is the main window, and only while that window is visible. Prism
            // instead takes the active window among the application's windows.
            if (Application.Current?.MainWindow is Window owner && owner != window && owner.IsVisible)
            {
                window.Owner = owner;
            }

            IDialogResult? result = null;
            Action<IDialogResult> requestClose = r =>
            {
                result = r;
                window.Close();
            };
            viewModel.RequestClose += requestClose;
            window.Closing += (s, e) => e.Cancel = !viewModel.CanCloseDialog();
            window.Closed += (s, e) =>
            {
                viewModel.RequestClose -= requestClose;
                viewModel.OnDialogClosed();
                callback?.Invoke(result ?? new DialogResult());
            };
            viewModel.OnDialogOpened(parameters ?? new DialogParameters());
            window.ShowDialog();
        }
    }
}

namespace Prism.Mvvm
{
    /// <summary>
    /// AutoWireViewModel gives a view in MultiCameraController.Views the view model of the same name
    /// in the ViewModels namespace, built by the container.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

        internal static IContainerProvider? Container { get; set; }

        public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue || Container == null || d is not FrameworkElement view)
            {
                return;
            }

            var viewType = view.GetType();
            // The suffix is always ViewModel here. Prism adds only Model when the view name
            // already ends in View, so a view named FooView maps to FooViewViewModel in this stub
            // but to FooViewModel in Prism.
            var name = viewType.FullName!.Replace(".Views.", ".ViewModels.") + "ViewModel";
            var viewModelType = viewType.Assembly.GetType(name);
            if (viewModelType != null)
            {
                view.DataContext = Container.Resolve(viewModelType);
            }
        }
    }
}
