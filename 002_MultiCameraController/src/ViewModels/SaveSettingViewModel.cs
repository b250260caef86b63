/*
 * Shows the store's cameras, each paired with its information entry, as selectable rows for saving
 * settings. The constructor subscribes separately to CameraList and InformationState changes,
 * builds the rows, and then listens for SaveSettingDialogEvent to tear those subscriptions down.
 * Selection changes recompute CanSave, which enables the save command. Saving opens a confirmation
 * dialog; on OK, it resets the results of the selected rows and dispatches the save action on a
 * background task, publishing SaveSettingEvent before and after. Store updates are merged into the
 * existing rows by MAC address rather than rebuilding the list.
 */
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

namespace MultiCameraController.ViewModels
{
    public class SaveSettingViewModel : BindableBase
    {
        private readonly IDisposable _unsubscriberCameraList;
        private readonly IDisposable _unsubscriberInfo;
        private readonly IStore<State> _store;
        private readonly IDialogService _dialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly SubscriptionToken _token;

        /// <summary>
        /// Starts empty so that UpdateCanSave and the merge loop never see null before
        /// InitializeCameraList runs.
        /// </summary>
        private ObservableCollection<ObservableSaveSettingCamera> _cameraList = new();

        private bool _canSave;
        private bool _isWaiting;

        private DelegateCommand? _onSaveButtonClicked;
        private DelegateCommand? _onSelectionChanged;
        private DelegateCommand<ListSortInfomation>? _onSortingChanged;

        /// <summary>
        /// Default view over CameraList, kept so that ChangeListSort can change its sort
        /// descriptions.
        /// </summary>
        private CollectionView? _cameraListCollection;

        public SaveSettingViewModel(IStore<State> store, IDialogService dialogService, IEventAggregator eventAggregator)
        {
            _store = store;
            _dialogService = dialogService;

            // Only a change to ApplicationState.CameraList passes this filter.
            _unsubscriberCameraList = _store
                .DistinctUntilChanged(state => new { state.ApplicationState.CameraList })
                .Subscribe(_ => CameraListStateChanged());
            // Only a change to InformationState passes this filter.
            _unsubscriberInfo = _store
                .DistinctUntilChanged(state => new { state.InformationState })
                .Subscribe(_ => InfoStateChanged());

            InitializeCameraList();

            _eventAggregator = eventAggregator;
            _token = _eventAggregator.GetEvent<PubSubEvent<SaveSettingDialogEvent>>().Subscribe(OnDialogClosed);
        }

        /// <summary>カメラリストを取得または設定するプロパティ</summary>
        public ObservableCollection<ObservableSaveSettingCamera> CameraList
        {
            get { return _cameraList; }
            set { SetProperty(ref _cameraList, value); }
        }

        /// <summary>保存実行可能か</summary>
        public bool CanSave
        {
            get { return _canSave; }
            private set { SetProperty(ref _canSave, value); }
        }

        /// <summary>カメラにアクセス中か</summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            private set { SetProperty(ref _isWaiting, value); }
        }

        /// <summary>カメラ設定保存ボタン押下時の処理</summary>
        public DelegateCommand OnSaveButtonClicked => _onSaveButtonClicked ??= new DelegateCommand(OpenSaveConfirmDialog, () => CanSave)
                                                                            .ObservesProperty(() => CanSave);

        /// <summary>リストソート変更時の処理</summary>
        public DelegateCommand<ListSortInfomation> OnSortingChanged => _onSortingChanged ??= new DelegateCommand<ListSortInfomation>(ChangeListSort);

        /// <summary>カメラ選択状態変更時の処理</summary>
        public DelegateCommand OnSelectionChanged => _onSelectionChanged ??= new DelegateCommand(UpdateCanSave);

        /// <summary>カメラリストを初期化する</summary>
        private void InitializeCameraList()
        {
            CameraList = new ObservableCollection<ObservableSaveSettingCamera>(
                    GetCameraWithInfoList(_store.GetState()).Select(c=> new ObservableSaveSettingCamera(c.CurrentCamera, c.Info))
            );
            // GetDefaultView returns the shared default view, so sorting it affects every binding
            // that uses the default view of this collection.
            _cameraListCollection = (CollectionView)CollectionViewSource.GetDefaultView(CameraList);

            // カメラ保存可能を取得
            UpdateCanSave();
        }

        /// <summary>カメラ保存可能設定する</summary>
        private void UpdateCanSave()
        {
            // カメラ保存不可の場合は選択解除
            foreach (var camera in CameraList)
            {
                // A selected row that is not enabled is deselected. For example, if the only
                // selected camera becomes disabled, it is unselected and CanSave becomes false.
                if (camera.IsSelected && !camera.IsEnabled) camera.IsSelected = false;
            }

            // カメラが1台でも選択されている場合カメラ保存可能とする
            CanSave = CameraList.Any(c => c.IsSelected);
        }

        private void OpenSaveConfirmDialog()
        {
            // ExecuteSaveSetting receives the dialog result after the confirmation closes.
            _dialogService.ShowDialog("MessageDialog",
                new DialogParameters()
                {
                    { "message", Properties.Resources.msg_saveSetting },
                    { "message-type", MessageType.Confirm },
                    { "button-type", MessageButtonType.OkCancel }
                },
                ExecuteSaveSetting);
        }

        /// <summary>
        /// カメラ設定保存実行
        /// </summary>
        private void ExecuteSaveSetting(IDialogResult dr)
        {
            // Cancel, or any result other than OK, leaves everything unchanged.
            if (dr.Result == ButtonResult.OK)
            {
                // Selection is read after the dialog closes; if nothing is selected, neither the
                // results nor the store are touched.
                List<string> macAddressList = CameraList.Where(c => c.IsSelected).Select(c => c.MacAddress).ToList();
                if (macAddressList.Count == 0) return;

                // Resets the results of the selected rows to None before the new results arrive
                // through InfoStateChanged.
                ClearResult();

                // The returned task is not awaited, so this method returns as soon as the
                // background work has started.
                DispatchSave(macAddressList);
            }
        }

        /// <summary>
        /// カメラ設定保存結果をクリアする
        /// </summary>
        private void ClearResult()
        {
            foreach (var camera in CameraList)
            {
                if (camera.IsSelected)
                {
                    camera.SaveSettingResult = ResultSave.None;
                }
            }
        }

        private async Task DispatchSave(List<string> macAddressList)
        {
            await Task.Run(() =>
                {
                    // IsWaiting is published as true before Dispatch, so the dialog refuses to
                    // close during the save; Dispatch runs synchronously inside the task, so false
                    // follows only after it returns.
                    IsWaiting = true;
                    _eventAggregator.GetEvent<PubSubEvent<SaveSettingEvent>>().Publish(new SaveSettingEvent() { IsWaiting = true });
                    _store.Dispatch(new SaveSettingSaveButtonClickedAction() { MacAddressList = macAddressList });
                    IsWaiting = false;
                    _eventAggregator.GetEvent<PubSubEvent<SaveSettingEvent>>().Publish(new SaveSettingEvent() { IsWaiting = false });
                });
        }

        /// <summary>ダイアログが閉じられたとき</summary>
        private void OnDialogClosed(SaveSettingDialogEvent e)
        {
            // Triggered by SaveSettingDialogViewModel.OnDialogClosed; after this, store changes no
            // longer update the rows.
            _eventAggregator.GetEvent<PubSubEvent<SaveSettingDialogEvent>>().Unsubscribe(_token);

            _unsubscriberCameraList.Dispose();
            _unsubscriberInfo.Dispose();
        }

        /// <summary>
        /// カメラリストのソートを変更する
        /// </summary>
        /// <param name="sort">ソート情報</param>
        private void ChangeListSort(ListSortInfomation sort)
        {
            // Existing sorts are cleared first so that only one key applies; an empty SortPath
            // leaves the rows in collection order.
            _cameraListCollection?.SortDescriptions.Clear();
            if (!string.IsNullOrEmpty(sort.SortPath))
            {
                _cameraListCollection?.SortDescriptions.Add(new SortDescription(sort.SortPath, sort.SortDirection));
            }
        }

        /// <summary>カメラリストの状態が変更された場合に呼ばれる関数</summary>
        private void CameraListStateChanged()
        {
            var state = _store.GetState();
            ApplyChangeCameraList(GetCameraWithInfoList(state));
            // Merged data can change which rows can be saved, so the selection and CanSave are
            // re-evaluated.
            UpdateCanSave();
        }

        /// <summary>カメラ情報の状態が変更された場合に呼ばれる関数</summary>
        private void InfoStateChanged()
        {
            var state = _store.GetState();
            ApplyChangeCameraList(GetCameraWithInfoList(state));
            // Same merge and re-evaluation as for camera list changes, triggered by information
            // updates such as save results.
            UpdateCanSave();
        }

        /// <summary>カメラリストと情報の変更を適用する</summary>
        /// <param name="cameraWithInfoList">カメラ情報リスト</param>
        private void ApplyChangeCameraList(List<CameraWithInfo> cameraWithInfoList)
        {
            // カメラリストのカメラ情報を再設定
            foreach (var camera in CameraList)
            {
                // Rows are matched by MAC address using object.Equals, which also handles null
                // values. Rows with no match are left as they are, and cameras that are new in the
                // state are not added.
                var cameraWithInfo = cameraWithInfoList.Find(c => object.Equals(c.CurrentCamera.MacAddress, camera.MacAddress));
                if (cameraWithInfo != null)
                {
                    // A result is copied only when it is flagged as changed; otherwise the row
                    // keeps its current value, such as the None set by ClearResult.
                    if (cameraWithInfo.Info.CurrentResultSave.IsChanged)
                    {
                        camera.SaveSettingResult = cameraWithInfo.Info.CurrentResultSave.Entity;
                    }
                    camera.ChangeSaveSettingState(cameraWithInfo.CurrentCamera, cameraWithInfo.Info);
                }
            }
        }

        /// <summary>ステートからカメラリストとカメラ情報リストを取得する</summary>
        /// <param name="state">ステート</param>
        /// <returns>カメラリストとカメラ情報リスト</returns>
        private List<CameraWithInfo> GetCameraWithInfoList(State state)
        {
            return state.ApplicationState.CameraList.Entity
                        .Select(c =>
                        {
                            // A camera without an information entry gets a new empty
                            // CameraInformation, so every camera in the state yields a row.
                            if (state.InformationState.CameraInformationTable.TryGetValue(c.MacAddress, out CameraInformation? info))
                            {
                                return new CameraWithInfo() { CurrentCamera = c, Info = info };
                            }
                            else
                            {
                                return new CameraWithInfo() { CurrentCamera = c, Info = new CameraInformation() };
                            }
                        })
                        .ToList();
        }

        /// <summary>
        /// Pairs a camera from the store with its information entry, or with an empty one.
        /// </summary>
        public class CameraWithInfo
        {
            public Camera CurrentCamera { get; set; }
            public CameraInformation Info { get; set; }
        }
    }
}
