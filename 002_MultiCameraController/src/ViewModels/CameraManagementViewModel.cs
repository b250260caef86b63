/*
 * Mirrors the store's camera list into an ObservableCollection of ObservableCamera for the camera
 * management dialog. It also keeps a count text and an add-enabled flag capped at MaxCameraCount,
 * and applies the stored sort setting to the list's default CollectionView. Two store
 * subscriptions, filtered by DistinctUntilChanged on ApplicationState and InformationState, drive
 * StateChanged and InfoStateChanged; StateChanged picks add, delete, rebuild or in-place update
 * from the list's ChangeType. The buttons open dialogs through IDialogService, and a delete is
 * dispatched only after the confirm dialog returns OK. Receiving a CameraManagementDialogEvent
 * ends both store subscriptions and the event subscription, after which the view model no longer
 * follows the store.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Data;

using MultiCameraController.Actions;
using MultiCameraController.Models.States;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// カメラ管理ダイアログのViewModelクラス
    /// </summary>
    public class CameraManagementViewModel : BindableBase
    {
        /// <summary>
        /// 登録可能なカメラの最大台数
        /// </summary>
        private const int MaxCameraCount = 20;
        /// <summary>
        /// StateChanged()購読解除用
        /// </summary>
        private readonly IDisposable _unsubscriber;
        /// <summary>
        /// InfoStateChanged()購読解除用
        /// </summary>
        private readonly IDisposable _infoUnsubscriber;
        /// <summary>
        /// Store
        /// </summary>
        private readonly IStore<State> _store;
        /// <summary>
        /// DialogService
        /// </summary>
        private readonly IDialogService _dialogService;
        /// <summary>
        /// EventAggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// EventAggregatorのサブスクライブ解除時に使用するトークン
        /// </summary>
        private readonly SubscriptionToken _token;
        /// <summary>
        /// スレッドセーフのためのオブジェクト
        /// </summary>
        private static readonly object CameraLock = new object();
        /// <summary>
        /// カメラ一覧
        /// </summary>
        private ObservableCollection<ObservableCamera> _cameraList = [];
        /// <summary>
        /// 選択中のカメラ
        /// </summary>
        private ObservableCamera _selectedCamera;
        /// <summary>
        /// カメラ追加ボタン押下可否フラグ
        /// </summary>
        private bool _canAddCamera = true;
        /// <summary>
        /// カメラ台数表示テキスト
        /// </summary>
        private string _cameraCount;
        /// <summary>
        /// カメラ追加ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand _onAddCameraButtonClicked;
        /// <summary>
        /// カメラ編集ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand _onEditCameraButtonClicked;
        /// <summary>
        /// カメラ削除ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand _onDeleteCameraButtonClicked;
        /// <summary>
        /// リスト表示でのカラム押下時のコマンド
        /// </summary>
        private DelegateCommand<ListSortInfomation> _onSortingChanged;
        /// <summary>
        /// カメラ一覧における現在の選択とソート情報を保持するCollectionView
        /// </summary>
        private CollectionView _cameraListCollection;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="store">Store</param>
        /// <param name="dialogService">ダイアログを表示するサービス</param>
        /// <param name="eventAggregator">ミドルウェアとバインド先をつなぐサービス</param>
        public CameraManagementViewModel(IStore<State> store, IDialogService dialogService, IEventAggregator eventAggregator)
        {
            // Both services are assigned before subscribing because the subscription handlers read
            // the store through _store.
            _store = store;
            _dialogService = dialogService;

            // The anonymous object compares its ApplicationState member with Equals, so
            // StateChanged runs only when that member differs from the previous emission; changes
            // confined to InformationState do not reach StateChanged.
            _unsubscriber = _store.DistinctUntilChanged(state => new { state.ApplicationState })
                .Subscribe(_ => StateChanged());
            _infoUnsubscriber = _store.DistinctUntilChanged(state => new { state.InformationState })
                .Subscribe(_ => InfoStateChanged());


            // Builds the list, its view, the sort, the count and the add flag from the store's
            // current state, so the dialog starts filled without waiting for a change
            // notification.
            InitializeCameraList();

            // The aggregator is stored because OnDialogClosed needs it together with _token to
            // unsubscribe.
            _eventAggregator = eventAggregator;
            _token = _eventAggregator.GetEvent<PubSubEvent<CameraManagementDialogEvent>>().Subscribe(OnDialogClosed);
        }

        /// <summary>
        /// 選択中のカメラ
        /// </summary>
        public ObservableCamera SelectedCamera
        {
            get => _selectedCamera;
            // SetProperty raises PropertyChanged only on a different value; the edit and delete
            // commands observe this property, which is how their CanExecute is re-evaluated.
            set => SetProperty(ref _selectedCamera, value);
        }
        /// <summary>
        /// カメラ一覧
        /// </summary>
        public ObservableCollection<ObservableCamera> CameraList
        {
            get => _cameraList;
            // Replacing the collection here (as InitializeCameraList does) leaves the old default
            // view behind, which is why _cameraListCollection is fetched again right after.
            set => SetProperty(ref _cameraList, value);
        }
        /// <summary>
        /// カメラ追加ボタン押下可否
        /// </summary>
        public bool CanAddCamera
        {
            get => _canAddCamera;
            // Private setter; the value is recomputed from CameraList's count in
            // InitializeCameraList and StateChanged only.
            private set => SetProperty(ref _canAddCamera, value);
        }
        /// <summary>
        /// 登録カメラ台数
        /// </summary>
        public string CameraCount
        {
            get => _cameraCount;
            // Holds text of the form "(n/20)", built by UpdateRegisteredCameraCount.
            private set => SetProperty(ref _cameraCount, value);
        }
        /// <summary>
        /// カメラ編集ボタン押下可否
        /// </summary>
        public bool CanEditCamera => SelectedCamera != null;
        /// <summary>
        /// カメラ削除ボタン押下可否
        /// </summary>
        public bool CanDeleteCamera => SelectedCamera != null;

        /// <summary>
        /// 追加ボタンが押された時に呼ばれるコマンド
        /// </summary>
        public DelegateCommand OnAddCameraButtonClicked
        {
            // Created lazily on first binding; observing CanAddCamera raises CanExecuteChanged, so
            // the button disables once the list reaches MaxCameraCount.
            get => _onAddCameraButtonClicked ?? (_onAddCameraButtonClicked = new DelegateCommand(OpenCameraLoginDialogAdd, () => CanAddCamera)
                .ObservesProperty(() => CanAddCamera));
        }
        /// <summary>
        /// 編集ボタンが押された時に呼ばれるコマンド
        /// </summary>
        public DelegateCommand OnEditCameraButtonClicked
        {
            // CanEditCamera raises no notification itself, so the command observes SelectedCamera
            // instead to refresh its enabled state.
            get => _onEditCameraButtonClicked ?? (_onEditCameraButtonClicked = new DelegateCommand(() => OpenCameraLoginDialogEdit(), () => CanEditCamera)
                .ObservesProperty(() => SelectedCamera));
        }
        /// <summary>
        /// 削除ボタンが押された時に呼ばれるコマンド
        /// </summary>
        public DelegateCommand OnDeleteCameraButtonClicked
        {
            // Enabled under the same rule as edit: a camera must be selected.
            get => _onDeleteCameraButtonClicked ?? (_onDeleteCameraButtonClicked = new DelegateCommand(ShowDeleteCameraMessageDialog, () => CanDeleteCamera)
                .ObservesProperty(() => SelectedCamera));
        }
        /// <summary>
        /// ListView.GridViewColumnHeader.Clickイベント発生時に呼ばれるコマンド
        /// </summary>
        public DelegateCommand<ListSortInfomation> OnSortingChanged
        {
            // The sort is applied to the view at once and then dispatched so the store keeps it;
            // when the store reports the sort as changed, StateChanged applies the same sort
            // again.
            get => _onSortingChanged ?? (_onSortingChanged = new DelegateCommand<ListSortInfomation>(sortInfo =>
            {
                ChangeListSort(sortInfo);
                _store.Dispatch(new CameraManagementListSortChangedAction { ListSortInfomation = sortInfo });
            }));
        }


        /// <summary>
        /// カメラ一覧初期化
        /// </summary>
        private void InitializeCameraList()
        {
            // Each store Camera is wrapped with the store reference; the whole collection is
            // replaced, which is also how a Restored change is handled.
            CameraList = new ObservableCollection<ObservableCamera>(_store.GetState().ApplicationState.CameraList.Entity.Select(c => new ObservableCamera(c, _store)));

            // Sorting is done on this view, so the bound list shows sorted rows while CameraList
            // keeps insertion order.
            _cameraListCollection = (CollectionView)CollectionViewSource.GetDefaultView(CameraList);

            // カメラ一覧表示ソート設定を反映
            ChangeListSort(_store.GetState().ApplicationState.CameraManagementListSort.Entity);

            // 登録カメラ台数を更新
            UpdateRegisteredCameraCount();

            // カメラ追加の可否を判定
            CanAddCamera = CameraList.Count() < MaxCameraCount;
        }
        /// <summary>
        /// カメラログインダイアログ表示(登録)
        /// </summary>
        private void OpenCameraLoginDialogAdd()
        {
            // Passes null under "mac"; the edit path passes the selected camera's MAC under the
            // same key to the same dialog.
            DialogParameters param = new()
            {
                { "mac", null }
            };
            // The dialog result is ignored; any list change is expected to arrive through the
            // store subscription.
            _dialogService.ShowDialog("CameraLogin", param, dr =>
            {
                // いずれの場合も何もしない
            });
        }
        /// <summary>
        /// カメラログインダイアログ表示(編集)
        /// </summary>
        private void OpenCameraLoginDialogEdit()
        {
            // Reads the selected camera's MAC, which the command's CanExecute requires to be
            // non-null.
            DialogParameters param = new()
            {
                { "mac", _selectedCamera.MacAddress }
            };
            _dialogService.ShowDialog("CameraLogin", param, dr =>
            {
                // いずれの場合も何もしない
            });
        }
        /// <summary>
        /// カメラ削除確認ダイアログを開く
        /// </summary>
        private void ShowDeleteCameraMessageDialog()
        {
            // An OK/Cancel confirmation; its result is handed to DeleteCamera as the dialog
            // callback.
            DialogParameters param = new()
            {
                { "message", Properties.Resources.msg_deleteCamera },
                { "message-type", MessageType.Confirm },
                { "button-type", MessageButtonType.OkCancel },
            };
            _dialogService.ShowDialog("MessageDialog", param, DeleteCamera);
        }
        /// <summary>
        /// カメラ削除を実行
        /// </summary>
        /// <param name="dr">DialogResult</param>
        private void DeleteCamera(IDialogResult dr)
        {
            // ボタンが押下されたかを確認
            if (dr.Result == ButtonResult.OK)
            {
                // SelectedCamera is read when the dialog returns, not when the button was pressed.
                DeleteCameraButtonClickedAction deleteCameraButtonClickedAction = new()
                {
                    MacAddress = SelectedCamera.MacAddress
                };
                // CameraList is not changed here; the removal is applied when the store reports a
                // Decreased change.
                _store.Dispatch(deleteCameraButtonClickedAction);
            }
        }

        /// <summary>
        /// ダイアログが閉じら時のイベントを受け取るメソッド
        /// </summary>
        /// <param name="e">渡されるイベント引数</param>
        private void OnDialogClosed(CameraManagementDialogEvent e)
        {
            // Any published event triggers this and its argument is unused; after it, neither
            // store changes nor later events update the view model.
            _eventAggregator.GetEvent<PubSubEvent<CameraManagementDialogEvent>>().Unsubscribe(_token);
            _unsubscriber.Dispose();
            _infoUnsubscriber.Dispose();
        }
        /// <summary>
        /// 登録カメラ台数を更新
        /// </summary>
        private void UpdateRegisteredCameraCount()
        {
            // With 3 cameras and the cap of 20 this yields "(3/20)".
            CameraCount = "(" + CameraList.Count().ToString() + "/" + MaxCameraCount.ToString() + ")";
        }
        /// <summary>
        /// リスト表示ソート設定を変更
        /// </summary>
        /// <param name="sort">ソート情報</param>
        private void ChangeListSort(ListSortInfomation sort)
        {
            // 既存のソート情報をクリア
            _cameraListCollection.SortDescriptions.Clear();

            // Clearing first keeps at most one sort description; a null or empty SortPath leaves
            // the view unsorted, showing collection order.
            if (!string.IsNullOrEmpty(sort.SortPath))
            {
                // 新しいソート情報を追加
                _cameraListCollection.SortDescriptions.Add(new SortDescription(sort.SortPath, sort.SortDirection));
            }
        }
        /// <summary>
        /// Stateの変更を都度受け取るメソッド
        /// </summary>
        private void StateChanged()
        {
            // State is read once here, but the sort branch below reads it again from the store.
            State state = _store.GetState();

            // カメラ一覧が変わっていた場合
            if (state.ApplicationState.CameraList.IsChanged)
            {
                // Count and add flag follow the list; for example, reaching 20 cameras sets
                // CanAddCamera false and disables the add command.
                ApplyChangeCameraList(state.ApplicationState.CameraList);

                // カメラ追加の可否を判定
                CanAddCamera = CameraList.Count() < MaxCameraCount;

                // 登録カメラ台数を更新
                UpdateRegisteredCameraCount();
            }

            // 並び順が変わっていた場合
            if (state.ApplicationState.CameraManagementListSort.IsChanged)
            {
                // リスト表示ソート設定を反映
                ChangeListSort(_store.GetState().ApplicationState.CameraManagementListSort.Entity);
            }
        }
        /// <summary>
        /// InformationStateの変更を都度受け取るメソッド
        /// </summary>
        private void InfoStateChanged()
        {
            // For each camera with a non-empty MAC found in CameraInformationTable, only a changed
            // CanUsePTControl that is now true has an effect; a change to false leaves
            // CanPtControl as it was.
            foreach (ObservableCamera camera in CameraList)
            {
                // ObservableCameraが持っているMacアドレスと同じものがInformationStateのCameraInformationTableにあるか
                if (!string.IsNullOrEmpty(camera.MacAddress) && _store.GetState().InformationState.CameraInformationTable.TryGetValue(camera.MacAddress, out CameraInformation info))
                {
                    // IsChanged limits the work to notifications where this flag itself changed.
                    if (info.CanUsePTControl.IsChanged)
                    {
                        // PT制御が使用可能かどうか
                        if (info.CanUsePTControl.Entity)
                        {
                            // The speed list is built only when empty, so later notifications do
                            // not rebuild it.
                            camera.CanPtControl = true;
                            // 速度制御選択コンボボックスのアイテムが作られていなかったら
                            if (camera.PtSpeedControlModeList.Count == 0)
                            {
                                // 速度制御コンボボックスのアイテムを作る
                                camera.CreatePtSpeedControlModeList();

                                // PtSpeedControlModeがNoneだったら
                                if (camera.CurrentPtSpeedControlMode == PtSpeedControlMode.None)
                                {
                                    // A mode of None is replaced by PtSpeedAuto2 through a
                                    // dispatched action; the camera's CurrentPtSpeedControlMode is
                                    // not set directly here.
                                    PtSpeedControlModeComboBoxSelectedChangedAction ptSpeedControlModeComboBoxSelectedChangedAction = new()
                                    {
                                        PtSpeedMode = PtSpeedControlMode.PtSpeedAuto2,
                                        MacAddress = camera.MacAddress
                                    };
                                    _store.Dispatch(ptSpeedControlModeComboBoxSelectedChangedAction);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// カメラ一覧の変化を適用する
        /// </summary>
        /// <param name="cameraList">変更後のカメラ一覧</param>
        private void ApplyChangeCameraList(DetectChanged<System.Collections.Generic.List<Camera>> cameraList)
        {
            // The lock is static, so it is shared by every instance of this view model.
            lock (CameraLock)
            {
                // Each ChangeType selects one way of bringing CameraList in line with the store's
                // list.
                switch (cameraList.ChangeType)
                {

                    // Entity is the full list; ApplyAddedCamera skips MACs already present.
                    case ChangeType.Increased:
                        // 追加されていたら
                        ApplyAddedCamera(cameraList.Entity);
                        break;

                    // Entity is the list after deletion; ApplyDeletedCamera uses Single, which
                    // throws unless exactly one shown camera is missing from it.
                    case ChangeType.Decreased:
                        // 削除されていたら
                        ApplyDeletedCamera(cameraList.Entity);
                        break;

                    // A restore rebuilds the collection and its view instead of diffing.
                    case ChangeType.Restored:
                        // 復元されていたら
                        InitializeCameraList();
                        break;

                    case ChangeType.Initial:
                    // Initial and ValueChanged both copy field values onto existing entries
                    // matched by MAC.
                    case ChangeType.ValueChanged:
                        // 値を更新しなければならなかったら
                        ApplyUpdateCamera(cameraList.Entity);
                        break;

                    // Order is ignored here because the view applies its own sort.
                    case ChangeType.OrderChanged:
                        // 順番が変わっていたら(ビューレイヤーでの並び順結果にしか影響しない)
                        break;

                    default:
                        // Any ChangeType not listed above ends in an exception.
                        throw new Exception($"Impossible type {cameraList.ChangeType}");
                }
            }
        }
        /// <summary>
        /// カメラ一覧にカメラ追加を適用する
        /// </summary>
        /// <param name="addCameraList">追加されたカメラ一覧</param>
        private void ApplyAddedCamera(System.Collections.Generic.List<Camera> addCameraList)
        {
            // New cameras are appended at the end, and the view's sort decides where they appear.
            if (addCameraList.Count() > 0)
            {
                foreach (Camera c in addCameraList)
                {
                    if (!CameraList.Any(camera => camera.MacAddress == c.MacAddress))
                    {
                        CameraList.Add(new ObservableCamera(c, _store));
                    }
                }
            }
        }
        /// <summary>
        /// カメラ一覧にカメラ削除を適用する
        /// </summary>
        /// <param name="deleteCameraList">削除後のカメラ一覧</param>
        private void ApplyDeletedCamera(System.Collections.Generic.List<Camera> deleteCameraList)
        {
            // 削除されたカメラを取得
            string deletedMacAddress = CameraList.Single(s => !deleteCameraList.Any(c => s.MacAddress == c.MacAddress)).MacAddress;

            // CameraListから削除されたカメラを削除
            _ = CameraList.Remove(CameraList.First(c => c.MacAddress == deletedMacAddress));
        }
        /// <summary>
        /// 個々のカメラの更新処理
        /// </summary>
        /// <param name="updateCameraList">更新対象</param>
        private void ApplyUpdateCamera(System.Collections.Generic.List<Camera> updateCameraList)
        {
            // Matches store entries by MAC; shown cameras with no match keep their values, and no
            // entries are added or removed here.
            foreach (ObservableCamera camera in CameraList)
            {
                Camera updatedCamera = updateCameraList.Find(c => object.Equals(c.MacAddress, camera.MacAddress));

                if (updatedCamera != null)
                {
                    camera.CameraName = updatedCamera.CameraName;
                    // The store's state value is converted to display text by the wrapper before
                    // being assigned.
                    camera.State = camera.ConvertCameraStateToString(updatedCamera.State);
                    camera.IPv4Address = updatedCamera.HostName;
                    camera.MacAddress = updatedCamera.MacAddress;
                    camera.ModelName = updatedCamera.ModelName;
                    camera.CurrentPtSpeedControlMode = updatedCamera.PtSpeedControlMode;
                }
            }
        }
    }
}
