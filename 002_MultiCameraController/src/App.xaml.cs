/*
 * Runs the Prism/DryIoc application with a single-instance rule. Startup tries to take a named
 * mutex; the instance that gets it keeps the system and display awake. A later instance instead
 * finds the earlier process by name and executable path, restores and raises that process's
 * window, drops its own mutex reference and shuts down. Exit releases the mutex and clears the
 * awake request only while that reference is still set. Container registration supplies the main
 * window, two stores, the file dialog service and the named dialogs, and unhandled exceptions are
 * logged through NLog.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using NLog;
using MultiCameraController.Views;
using Prism.Ioc;
using Prism.DryIoc;
using Prism.Common;
using MultiCameraController.Interactions;
using MultiCameraController.Models;
using MultiCameraController.ViewModels;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Created without taking ownership; PrismApplicationStartup claims it with a zero-timeout
        /// wait. Because the mutex is named, every process that opens the same name shares one
        /// mutex, so only one instance can own it at a time. The field is set to null on the
        /// second-instance path, and that is how PrismApplicationExit tells the two paths apart.
        /// </summary>
        private Mutex mutex = new Mutex(false, "95880220-5CBE-4661-8FF5-1C46B94A50A8");
        /// <summary>
        /// Show command passed to ShowWindowAsync to bring a minimized window back to its earlier
        /// size and position.
        /// </summary>
        private const int _sw_restore = 9;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public App()
        {
        }
        /// <summary>
        /// アプリの実行中に有効にする実行状態の値を指定
        /// </summary>
        [Flags]
        public enum ExecutionState : uint
        {
            /// <summary>
            /// Flag values passed to SetThreadExecutionState. Startup combines three of them with a
            /// bitwise OR, and Exit passes Continuous alone.
            /// </summary>
            Null = 0,
            SystemRequired = 0x00000001, //システムを動作状態に保つようにするために使用
            DisplayRequired = 0x00000002, //ディスプレイを動作状態に保つようにするために使用
            Continuous = 0x80000000, // ステート フラグ appContinuous を呼び出し側スレッドに設定を指定
        }

        /// <summary>
        /// ウィンドウを強制的にフォアグラウンドにする
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// ウィンドウ非同期で表示を変更します
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nCmdShow"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        ///  ウィンドウが最小化されているかどうか
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = false)]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// スリープやディスプレイオフを抑止する実行状態を設定します
        /// https://learn.microsoft.com/ja-jp/windows/win32/api/winbase/nf-winbase-setthreadexecutionstate
        /// </summary>
        /// <param name="esFlags">ExecutionState</param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        private static extern ExecutionState SetThreadExecutionState(ExecutionState esFlags);

        /// <summary>
        /// XAMLのStartupイベントに指定されているメソッドです。
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// </summary>
        private void PrismApplicationStartup(object sender, StartupEventArgs e)
        {

            // Only logs: Handled stays false, so after being written the exception still goes on
            // to WPF's default handling.
            Application.Current.DispatcherUnhandledException += (o, eh) =>
            {
                LogManager.GetCurrentClassLogger().Error(eh.Exception);
            };

            // Catches exceptions of faulted tasks that no code awaited or read; the event is
            // raised when such a task is finalized.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (o, eh) =>
            {
                LogManager.GetCurrentClassLogger().Error(eh.Exception);
            };

            //アプリの多重起動を禁止
            if (mutex.WaitOne(0, false))
            {
                //スリープと電源オフを抑止
                SetThreadExecutionState(ExecutionState.SystemRequired | ExecutionState.DisplayRequired | ExecutionState.Continuous);
                // The mutex stays owned from here until PrismApplicationExit releases it.
                // WaitOne(0, false) returns at once rather than blocking, so a second instance
                // falls straight through to the code below.
                return;
            }
            //自身以外のアプリケーションを探す
            Process? previousProcess = GetPreviousProcess();
            // MainWindowHandle is zero when the other process has no main window yet, for example
            // while it is still starting. In that case nothing is activated, but this instance
            // still closes.
            if (previousProcess != null && previousProcess.MainWindowHandle != IntPtr.Zero)
            {
                //最小化されているか？
                if (IsIconic(previousProcess.MainWindowHandle))
                {
                    //最小化されていたら、元に戻す
                    ShowWindowAsync(previousProcess.MainWindowHandle, _sw_restore);
                }
                //一番前に持ってくる
                SetForegroundWindow(previousProcess.MainWindowHandle);
            }
            //2重起動を防いで終了
            mutex.Close();
#nullable disable
            // Null tells PrismApplicationExit that this instance never owned the mutex, so Exit
            // skips ReleaseMutex, which throws when called by a thread that does not own the
            // mutex.
            mutex = null;
            // Shutdown raises the Exit event, so PrismApplicationExit runs on this path too.
            Shutdown();//  Exitイベントへ移行
            return;
        }

        /// <summary>
        /// Runs for both startup paths; the null check separates the owning instance from an
        /// instance shut down as a duplicate.
        /// </summary>
        private void PrismApplicationExit(object sender, ExitEventArgs e)
        {
            //Close/Release をおこなったときのみ実施
            if (mutex != null)
            {
                // Continuous without the other flags replaces the earlier request, so the system
                // can sleep and the display can turn off again.
                SetThreadExecutionState(ExecutionState.Continuous);
#nullable disable
                // Release comes before Close because ownership must be given up by the owning
                // thread; Startup and Exit both run on the application's UI thread.
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }

        /// <summary>
        /// メインウィンドウを生成する
        /// </summary>
        /// <returns></returns>
        protected override Window CreateShell()
        {
            // Resolving through the container lets DryIoc supply the window's constructor
            // arguments from the registrations in RegisterTypes.
            return Container.Resolve<MainWindow>();
        }

        /// <summary>
        /// Registers the stores and services the views and view models are built from.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // RegisterInstance keeps the one object built here, so every resolve of its type
            // returns that same store rather than a new one.
            containerRegistry.RegisterInstance(Stores.CreateDiscoveryStore());
            containerRegistry.RegisterInstance(Stores.CreateStore());
            containerRegistry.RegisterSingleton<ICommonFileDialogService, CommonFileDialogService>();
            // Dialogs are registered under string names. A show request through Prism's dialog
            // service must use the same name to get the view paired with its view model.
            containerRegistry.RegisterDialog<CameraManagementDialog, CameraManagementDialogViewModel>("CameraManagementDialog");
            containerRegistry.RegisterDialog<CameraLogin, CameraLoginViewModel>("CameraLogin");
            containerRegistry.RegisterDialog<FindCameraDialog, FindCameraDialogViewModel>("FindCameraDialog");
            containerRegistry.RegisterDialog<MessageDialog, MessageDialogViewModel>("MessageDialog");
            containerRegistry.RegisterDialog<ControlSettingWindow, ControlSettingWindowViewModel>("ControlSettingWindow");
            containerRegistry.RegisterDialog<ExportDialog, ExportDialogViewModel>("ExportDialog");
            containerRegistry.RegisterDialog<ImportDialog, ImportDialogViewModel>("ImportDialog");
            containerRegistry.RegisterDialog<SaveSettingDialog, SaveSettingDialogViewModel>("SaveSettingDialog");
            containerRegistry.RegisterDialog<TraceConfigDialog, TraceConfigDialogViewModel>("TraceConfigDialog");
        }

        /// <summary>
        /// 自分自身以外のプロセスを取得する
        /// <returns></returns>
        /// </summary>
        private static Process? GetPreviousProcess()
        {
            Process currentProcess = Process.GetCurrentProcess();

            // Candidates share this process's name. The Id check skips this process itself, and
            // the case-sensitive path comparison skips a same-named program from another folder.
            foreach (Process p in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                if ((p.Id != currentProcess.Id) && (string.Compare(p.MainModule.FileName, currentProcess.MainModule.FileName) == 0))
                {
                    return p;
                }
            }

            // Null when no other copy is found; Startup then skips activation but still shuts
            // down.
            return null;
        }
    }
}
