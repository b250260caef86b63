/*
 * Keeps the focus panel's enable and selection flags in step with the Redux store, and turns panel
 * commands into dispatched actions. The constructor subscribes to three store slices. Changes to
 * the group list or the camera list, and information changes that touch focus fields, all lead to
 * UpdateControlEnable. That method reads the one controlled camera's information and either sets
 * each Can/Is property from it or clears them all. Each command's CanExecute reads the matching
 * Can property, so these updates also enable or disable the bound commands.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using MultiCameraController.Utilities;
using Prism.Commands;
using Prism.Mvvm;
using Redux;

namespace MultiCameraController.ViewModels
{
    public class CameraOperationFocusViewModel: BindableBase
    {
        /// <summary>
        /// Shared by the subscriptions and the commands; every update reads the latest state
        /// through GetState rather than using the value a subscription emitted.
        /// </summary>
        private readonly IStore<State> _store;

        /// <summary>
        /// True when at least one of the four focus controls is usable; only UpdateControlEnable
        /// sets it.
        /// </summary>
        private bool _canControl = false;

        /// <summary>
        /// All flags start false, so every control stays disabled and unselected until
        /// UpdateControlEnable first sets them from camera information.
        /// </summary>
        private bool _canFocusDetectFaceaeChange = false;
        private bool _isFocusDetectFaceaeOnSelected = false;
        private bool _canFocusDetectEyeChange = false;
        private bool _isFocusDetectEyeOnSelected = false;
        private bool _canClickFocusTargetButton = false;
        private bool _canAutoFocusLockChange = false;
        private bool _isAutoFocusLockOnSelected = false;

        /// <summary>
        /// フォーカス操作が可能かどうかを取得/設定する
        /// </summary>
        public bool CanControl
        {
            get { return _canControl; }
            // SetProperty raises PropertyChanged only when the value differs, so refreshes that
            // compute the same result do not disturb bindings or command states.
            set { SetProperty(ref _canControl, value); }
        }

        /// <summary>
        /// 瞳検出の変更が可能かどうかを取得/設定する
        /// </summary>
        public bool CanFocusDetectFaceaeChange
        {
            get { return _canFocusDetectFaceaeChange; }
            set { SetProperty(ref _canFocusDetectFaceaeChange, value); }
        }

        /// <summary>
        /// 瞳検出がオンが選択されているかどうかを取得/設定する
        /// </summary>
        public bool IsFocusDetectFaceaeOnSelected
        {
            get { return _isFocusDetectFaceaeOnSelected; }
            set { SetProperty(ref _isFocusDetectFaceaeOnSelected, value); }
        }

        /// <summary>
        /// 目検出の変更が可能かどうかを取得/設定する
        /// </summary>
        public bool CanFocusDetectEyeChange
        {
            get { return _canFocusDetectEyeChange; }
            set { SetProperty(ref _canFocusDetectEyeChange, value); }
        }

        /// <summary>
        /// 目検出がオンが選択されているかどうかを取得/設定する
        /// </summary>
        public bool IsFocusDetectEyeOnSelected
        {
            get { return _isFocusDetectEyeOnSelected; }
            set { SetProperty(ref _isFocusDetectEyeOnSelected, value); }
        }

        /// <summary>
        /// フォーカスターゲットがクリック可能かどうかを取得/設定する
        /// </summary>
        public bool CanClickFocusTargetButton
        {
            get { return _canClickFocusTargetButton; }
            set { SetProperty(ref _canClickFocusTargetButton, value); }
        }

        /// <summary>
        /// オートフォーカスロックの変更が可能かどうかを取得/設定する
        /// </summary>
        public bool CanAutoFocusLockChange
        {
            get { return _canAutoFocusLockChange; }
            set { SetProperty(ref _canAutoFocusLockChange, value); }
        }

        /// <summary>
        /// オートフォーカスロックがオンが選択されているかどうかを取得/設定する
        /// </summary>
        public bool IsAutoFocusLockOnSelected
        {
            get { return _isAutoFocusLockOnSelected; }
            set { SetProperty(ref _isAutoFocusLockOnSelected, value); }
        }

        /// <summary>
        /// Created on first access and then cached. CanExecute ignores its argument and reads
        /// CanFocusDetectFaceaeChange. ObservesProperty raises CanExecuteChanged whenever that
        /// property changes, so UpdateControlEnable also drives the button state.
        /// </summary>
        private DelegateCommand<bool?>? _onFocusDetectFaceaeChanged = null;
        /// <summary>
        /// 瞳検出の変更
        /// </summary>
        public DelegateCommand<bool?> OnFocusDetectFaceaeChanged => _onFocusDetectFaceaeChanged ?? (_onFocusDetectFaceaeChanged = new DelegateCommand<bool?>((value) => ChangeFocusDetectFaceae(value), (_) => CanFocusDetectFaceaeChange).ObservesProperty(() => CanFocusDetectFaceaeChange));
        
        /// <summary>
        /// Same lazy, cached pattern, gated by CanFocusDetectEyeChange.
        /// </summary>
        private DelegateCommand<bool?>? _onFocusDetectEyeChanged = null;
        /// <summary>
        /// 目検出の変更
        /// </summary>
        public DelegateCommand<bool?> OnFocusDetectEyeChanged => _onFocusDetectEyeChanged ?? (_onFocusDetectEyeChanged = new DelegateCommand<bool?>((value) => ChangeFocusDetectEye(value), (_) => CanFocusDetectEyeChange).ObservesProperty(() => CanFocusDetectEyeChange));
        
        /// <summary>
        /// The parameter is a nullable FocusTargetAction; a null argument still reaches
        /// ChangeFocusTarget and is dropped there.
        /// </summary>
        private DelegateCommand<FocusTargetAction?>? _onFocusTargetButtonClicked = null;
        /// <summary>
        /// フォーカスターゲットボタンクリック
        /// </summary>
        public DelegateCommand<FocusTargetAction?> OnFocusTargetButtonClicked => _onFocusTargetButtonClicked ?? (_onFocusTargetButtonClicked = new DelegateCommand<FocusTargetAction?>((value) => ChangeFocusTarget(value), (_) => CanClickFocusTargetButton).ObservesProperty(() => CanClickFocusTargetButton));
        
        /// <summary>
        /// Same pattern, gated by CanAutoFocusLockChange.
        /// </summary>
        private DelegateCommand<bool?>? _onAutoFocusLockChanged = null;
        /// <summary>
        /// オートフォーカスロックの変更
        /// </summary>
        public DelegateCommand<bool?> OnAutoFocusLockChanged => _onAutoFocusLockChanged ?? (_onAutoFocusLockChanged = new DelegateCommand<bool?>((value) => ChangeAutoFocusLock(value), (_) => CanAutoFocusLockChange).ObservesProperty(() => CanAutoFocusLockChange));

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="store">Redux Store</param>
        public CameraOperationFocusViewModel(IStore<State> store)
        {
            _store = store;

            // DistinctUntilChanged skips emissions whose wrapped group list compares equal to the
            // previous one under DeepEquatableArray's equality, so unrelated store updates do not
            // trigger a refresh.
            _store
                .Select(state => new DeepEquatableArray<Group>(state.ApplicationState.GroupList.Entity))
                .DistinctUntilChanged()
                .Subscribe(_ =>
                {
                    UpdateControlEnable();
                });
            // The camera list matters because UpdateControlEnable reads the controlled camera's
            // connection state from it.
            _store
                .Select(state => new DeepEquatableArray<Camera>(state.ApplicationState.CameraList.Entity))
                .DistinctUntilChanged()
                .Subscribe(_ =>
                {
                    UpdateControlEnable();
                });
            // Information changes go through InfoStateChanged, which runs a refresh only when a
            // focus-related field of the controlled camera changed.
            _store
                .Select(state => new DeepEquatable<InformationState>(state.InformationState))
                .DistinctUntilChanged()
                .Subscribe(_ =>
                {
                    InfoStateChanged();
                });
        }

        /// <summary>
        /// InformationState 更新時の処理。
        /// </summary>
        private void InfoStateChanged()
        {
            // Repeats UpdateControlEnable's camera lookup only to decide whether to refresh.
            // Unlike UpdateControlEnable, it never clears anything: when there is no single
            // controlled camera, no information or no Connectable state, the flags keep their last
            // values.
            State state = _store.GetState();

            // 操作中カメラが1台のみの場合のみ動作
            if (state.ApplicationState.GroupList.Entity.Single((g) => g.IsSelected).GroupCameraList.Where((c) => c.DoesControl).Count() == 1)
            {
                // 操作中カメラ変数に格納
                var groupCamera = state.ApplicationState.GroupList.Entity.SingleOrDefault((g) => g.IsSelected)?.GroupCameraList.SingleOrDefault((c) => c.DoesControl);
                var mac = groupCamera?.MacAddress;
                // カメラの接続状態を取得
                var cameraState = state.ApplicationState.CameraList.Entity.SingleOrDefault((c) => c.MacAddress == mac)?.State;

                // MACアドレスを取得し、情報を取得
                if (mac != null && state.InformationState.CameraInformationTable.TryGetValue(mac, out var cameraInfo))
                {
                    // 該当カメラの接続状態が「接続可能」の場合のみ、更新を実施
                    if (cameraState == CameraState.Connectable)
                    {
                        // Any one changed field is enough; for example, a change to Focus alone
                        // still refreshes all four controls, while a change to a field not listed
                        // here leaves the panel untouched.
                        if (cameraInfo.CanUseFocusDetectFaceae.IsChanged ||
                            cameraInfo.FocusDetectFaceae.IsChanged ||
                            cameraInfo.FocusDetect.IsChanged ||
                            cameraInfo.CanUseFocusTarget.IsChanged ||
                            cameraInfo.CanUseFocusDetectEye.IsChanged ||
                            cameraInfo.FocusDetectEye.IsChanged ||
                            cameraInfo.LensFocusSwitchStatus.IsChanged ||
                            cameraInfo.IsMountingLens.IsChanged ||
                            cameraInfo.CanUseAutoFocusLock.IsChanged ||
                            cameraInfo.AutoFocusLock.IsChanged ||
                            cameraInfo.Focus.IsChanged)
                        {
                            UpdateControlEnable();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// コントロール有効無効を更新
        /// </summary>
        private void UpdateControlEnable()
        {
            // Single requires exactly one selected group and throws otherwise. The Count test then
            // requires exactly one camera with DoesControl in that group; with two controlled
            // cameras, for example, the outer else branch clears everything.
            State state = _store.GetState();

            // 操作中カメラが1台のみの場合のみ動作
            if (state.ApplicationState.GroupList.Entity.Single((g) => g.IsSelected).GroupCameraList.Where((c) => c.DoesControl).Count() == 1)
            {
                // 操作中カメラ変数に格納
                var groupCamera = state.ApplicationState.GroupList.Entity.SingleOrDefault((g) => g.IsSelected)?.GroupCameraList.SingleOrDefault((c) => c.DoesControl);
                // A null mac makes the CameraList lookup find no match, so cameraState is null,
                // which fails the Connectable test below.
                var mac = groupCamera?.MacAddress;
                // カメラの接続状態を取得
                var cameraState = state.ApplicationState.CameraList.Entity.SingleOrDefault((c) => c.MacAddress == mac)?.State;

                // MACアドレスを取得し、情報を取得
                if (mac != null && state.InformationState.CameraInformationTable.TryGetValue(mac, out var info))
                {
                    // 該当カメラの接続状態が「接続可能」の場合のみ、操作可能状態を更新
                    if (cameraState == CameraState.Connectable)
                    {
                        // Each Update call sets only its own properties, but all four must run
                        // before CanControl, which is derived from their results.
                        UpdateFocusDetectFaceae(info);
                        UpdateFocusDetectEye(info);
                        UpdateFocusTarget(info);
                        UpdateAutoFocusLock(info);

                        // For example, if only the focus target button is enabled, CanControl is
                        // still true.
                        CanControl = CanFocusDetectFaceaeChange || CanFocusDetectEyeChange || CanClickFocusTargetButton || CanAutoFocusLockChange;
                    }
                    else
                    {
                        // Every failure path both disables and deselects, so On states left over
                        // from a previously controlled camera are not shown.
                        CanControl = false;
                        ClearControlEnable();
                    }
                }
                else
                {
                    CanControl = false;
                    ClearControlEnable();
                }
            }
            else
            {
                CanControl = false;
                ClearControlEnable();
            }
        }

        /// <summary>
        /// コントロールの有効状態を未選択状態にクリアする
        /// </summary>
        private void ClearControlEnable()
        {
            // The focus target has no selection flag, so its clear resets only the enable flag.
            ClearFocusDetectFaceae();
            ClearFocusDetectEye();
            ClearFocusTarget();
            ClearAutoFocusLock();
        }

        /// <summary>
        /// 瞳検出変更アクションを dispatch する
        /// </summary>
        /// <param name="mode">瞳検出設定</param>
        private void ChangeFocusDetectFaceae(bool? mode)
        {
            // A null value from the binding is ignored. True maps to On and false to Off, and the
            // view's own selection flag is not changed here.
            if (mode != null)
            {
                _store.Dispatch(new FocusDetectFaceaeChangedAction() { Mode = mode.Value ? FocusDetectFaceaeState.On : FocusDetectFaceaeState.Off });
            }
        }

        /// <summary>
        /// 瞳検出に関わる UI コントロールを更新する
        /// </summary>
        /// <param name="info">カメラ情報</param>
        private void UpdateFocusDetectFaceae(CameraInformation info)
        {
            // Enabled only when the dependency list reports Enable for this function; any other
            // CanUseStatus disables it. The selection flag follows the camera's current value
            // regardless of that result.
            CanFocusDetectFaceaeChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.FocusDetectFaceae) == CanUseStatus.Enable;
            IsFocusDetectFaceaeOnSelected = (info.FocusDetectFaceae.Entity == FocusDetectFaceaeState.On);
        }

        /// <summary>
        /// 瞳検出に関わるコントロールを有効状態未選択状態にクリアする
        /// </summary>
        private void ClearFocusDetectFaceae()
        {
            CanFocusDetectFaceaeChange = false;
            IsFocusDetectFaceaeOnSelected = false;
        }
        
        /// <summary>
        /// 目検出変更アクションを dispatch する
        /// </summary>
        /// <param name="mode">目検出設定</param>
        private void ChangeFocusDetectEye(bool? mode)
        {
            if (mode != null)
            {
                _store.Dispatch(new FocusDetectEyeChangedAction() { Mode = mode.Value ? FocusDetectEyeState.On : FocusDetectEyeState.Off });
            }
        }

        /// <summary>
        /// 目検出に関わる UI コントロールを更新する
        /// </summary>
        /// <param name="info">カメラ情報</param>
        private void UpdateFocusDetectEye(CameraInformation info)
        {
            // Same rule as the other detection control: enabled only on Enable, selection taken
            // from the camera's FocusDetectEye value.
            CanFocusDetectEyeChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.FocusDetectEye) == CanUseStatus.Enable;
            IsFocusDetectEyeOnSelected = (info.FocusDetectEye.Entity == FocusDetectEyeState.On);
        }

        /// <summary>
        /// 目検出に関わるコントロールを有効状態未選択状態にクリアする
        /// </summary>
        private void ClearFocusDetectEye()
        {
            CanFocusDetectEyeChange = false;
            IsFocusDetectEyeOnSelected = false;
        }
        
        /// <summary>
        /// フォーカスターゲット変更アクションを dispatch する
        /// </summary>
        /// <param name="value">フォーカスターゲット操作</param>
        private void ChangeFocusTarget(FocusTargetAction? value)
        {
            if (value != null)
            {
                // The clicked action is passed through unchanged; there is no on/off mapping as in
                // the other commands.
                _store.Dispatch(new FocusTargetButtonClickedAction { Value = value.Value });
            }
        }

        /// <summary>
        /// フォーカスターゲットに関わる UI コントロールを更新する
        /// </summary>
        /// <param name="info">カメラ情報</param>
        private void UpdateFocusTarget(CameraInformation info)
        {
            // Only an enable flag is set, because the focus target button has no on/off selection
            // to show.
            CanClickFocusTargetButton = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.FocusTarget) == CanUseStatus.Enable;
        }

        /// <summary>
        /// フォーカスターゲットに関わるコントロールを有効状態未選択状態にクリアする
        /// </summary>
        private void ClearFocusTarget()
        {
            CanClickFocusTargetButton = false;
        }

        /// <summary>
        /// オートフォーカスロック変更アクションを dispatch する
        /// </summary>
        /// <param name="mode">オートフォーカスロック設定</param>
        private void ChangeAutoFocusLock(bool? mode)
        {
            if (mode != null)
            {
                IsAutoFocusLockOnSelected = !mode.Value;

                // True maps to On and false to Off, as in the other change commands.
                _store.Dispatch(new AutoFocusLockChangedAction() { Mode = mode.Value ? AutoFocusLockState.On : AutoFocusLockState.Off });
            }
        }

        /// <summary>
        /// オートフォーカスロックに関わる UI コントロールを更新する
        /// </summary>
        /// <param name="info">カメラ情報</param>
        private void UpdateAutoFocusLock(CameraInformation info)
        {
            CanAutoFocusLockChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.AutoFocusLock) == CanUseStatus.Enable;
            // Each refresh resets the selection from the camera's AutoFocusLock value.
            IsAutoFocusLockOnSelected = (info.AutoFocusLock.Entity == AutoFocusLockState.On);
        }

        /// <summary>
        /// オートフォーカスロックに関わるコントロールを有効状態未選択状態にクリアする
        /// </summary>
        private void ClearAutoFocusLock()
        {
            CanAutoFocusLockChange = false;
            IsAutoFocusLockOnSelected = false;
        }
    }
}
