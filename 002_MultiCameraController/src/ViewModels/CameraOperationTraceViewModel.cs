/*
 * Keeps a ten-slot trace panel in step with a Redux store. It subscribes to the application and
 * information states, and on each relevant change it recomputes which slot buttons can prepare a
 * trace, whether execution is possible and whether the panel is enabled. It also recomputes the
 * names, thumbnails and visibility flags shown for each slot. Information-state changes first
 * rebuild a cached MAC-to-trace-list dictionary, which the flag and display code then read;
 * application-state changes reuse that cache as it stands. The two button commands read the
 * selected group's controlled cameras from the store and dispatch prepare or play actions carrying
 * those cameras' trace lists.
 */
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace MultiCameraController.ViewModels
{
    public class CameraOperationTraceViewModel : BindableBase
    {
        readonly IStore<State> _store;

        /// <summary>
        /// Number of trace slots; every per-slot list is built or checked against this count, with
        /// slot n stored at index n - 1.
        /// </summary>
        readonly int _canPrepareTraceNumber = 10;

        bool _canExecuteTrace = default;
        public bool CanExecuteTrace
        {
            get => _canExecuteTrace;
            set => SetProperty(ref _canExecuteTrace, value);
        }

        List<bool> _canPrepareTrace = new() { false, false, false, false, false, false, false, false, false, false };
        public List<bool> CanPrepareTrace
        {
            get => _canPrepareTrace;
            set
            {
                // Bindings and the prepare command index this list by slot, so a list of any other
                // length is rejected with an exception instead of being stored.
                if (value.Count() != _canPrepareTraceNumber) throw new Exception("incorrect capacity of TraceCanControl");
                SetProperty(ref _canPrepareTrace, value);
            }
        }

        bool _canControlTraceArea = default;
        public bool CanControlTraceArea
        {
            get => _canControlTraceArea;
            set => SetProperty(ref _canControlTraceArea, value);
        }

        List<BitmapImage?> _thumbnailList = Enumerable.Repeat<BitmapImage?>(null, 10).ToList();
        public List<BitmapImage?> ThumbnailList
        {
            get => _thumbnailList;
            set => SetProperty(ref _thumbnailList, value);
        }

        List<Visibility> _thumbnailVisibleList = Enumerable.Repeat(Visibility.Hidden, 10).ToList();
        public List<Visibility> ThumbnailVisibleList
        {
            get => _thumbnailVisibleList;
            set => SetProperty(ref _thumbnailVisibleList, value);
        }

        /// <summary>
        /// new string[10] yields ten null entries rather than empty strings; entries only become
        /// empty strings once UpdateTraceNames has run.
        /// </summary>
        List<string> _traceNames = new(new string[10]);
        public List<string> TraceNames
        {
            get => _traceNames;
            set => SetProperty(ref _traceNames, value);
        }

        List<Visibility> _headerTraceNumberVisibleList = Enumerable.Repeat(Visibility.Hidden, 10).ToList();
        public List<Visibility> HeaderTraceNumberVisibleList
        {
            get => _headerTraceNumberVisibleList;
            set => SetProperty(ref _headerTraceNumberVisibleList, value);
        }

        List<Visibility> _traceNameVisibleList = Enumerable.Repeat(Visibility.Hidden, 10).ToList();
        public List<Visibility> TraceNameVisibleList
        {
            get => _traceNameVisibleList;
            set => SetProperty(ref _traceNameVisibleList, value);
        }

        List<Visibility> _unsupportedThumbnailVisibleList = Enumerable.Repeat(Visibility.Hidden, 10).ToList();
        public List<Visibility> UnsupportedThumbnailVisibleList
        {
            get => _unsupportedThumbnailVisibleList;
            set => SetProperty(ref _unsupportedThumbnailVisibleList, value);
        }

        List<Visibility> _notExistThumbnailVisibleList = Enumerable.Repeat(Visibility.Hidden, 10).ToList();
        public List<Visibility> NotExistThumbnailVisibleList
        {
            get => _notExistThumbnailVisibleList;
            set => SetProperty(ref _notExistThumbnailVisibleList, value);
        }

        List<Visibility> _multiSelectedCameraVisibleList = Enumerable.Repeat(Visibility.Hidden, 10).ToList();
        public List<Visibility> MultiSelectedCameraVisibleList
        {
            get => _multiSelectedCameraVisibleList;
            set => SetProperty(ref _multiSelectedCameraVisibleList, value);
        }

        DelegateCommand<string>? _onTracePrepareButtonClicked = default;
        /// <summary>
        /// The parameter is a one-based slot number as text, so "3" is enabled by
        /// CanPrepareTrace[2]; ObservesProperty re-queries only when the whole list is replaced,
        /// and int.Parse throws on non-numeric text.
        /// </summary>
        public DelegateCommand<string> OnTracePrepareButtonClicked =>
            _onTracePrepareButtonClicked ??= new DelegateCommand<string>(PrepareTrace, number => CanPrepareTrace[int.Parse(number) - 1]).ObservesProperty(() => CanPrepareTrace);

        DelegateCommand? _onTraceExecuteButtonClicked = default;
        public DelegateCommand OnTraceExecuteButtonClicked =>
    _onTraceExecuteButtonClicked ??= new DelegateCommand(ExecuteTrace, () => CanExecuteTrace).ObservesProperty(() => CanExecuteTrace);

        public CameraOperationTraceViewModel(IStore<State> store)
        {
            _store = store;

            // Starts with every slot disabled, going through the setter so the length check and
            // change notice apply.
            ResetCanPrepareTrace();

            // The key is an anonymous object whose equality compares ApplicationState by Equals,
            // so only a changed application state reaches StateChanged.
            _store.DistinctUntilChanged(state => new { state.ApplicationState })
                  .Subscribe(_ => StateChanged());

            _store.DistinctUntilChanged(state => new { state.InformationState })
                  .Subscribe(_ => InfoStateChanged());
        }

        /// <summary>
        /// Gathers the trace lists of the selected group's controlled cameras that appear in the
        /// information table, keyed by MAC, and dispatches them with the parsed slot number; if
        /// none appear, nothing is dispatched, and Single throws unless exactly one group is
        /// selected.
        /// </summary>
        private void PrepareTrace(string traceNumber)
        {
            //トレースの準備
            Dictionary<string, TraceList> traceInfo = new();
            //操作対象のカメラのMACを取得する
            var targetCameras = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Select(c => c.MacAddress);
            //MACに合致するカメラのトレースリストを取得する
            _store.GetState().InformationState.CameraInformationTable.Where(c => targetCameras.Contains(c.Key)).ToList().ForEach(c => traceInfo.Add(c.Key, c.Value.TraceList.Entity));

            if (traceInfo.Count > 0)
            {
                _store.Dispatch(new PrepareTraceClickedAction() { Number = int.Parse(traceNumber), TraceInfo = traceInfo });
            }
        }

        /// <summary>
        /// Gathers the same cameras as PrepareTrace but dispatches a play action for all of them,
        /// with no slot number.
        /// </summary>
        private void ExecuteTrace()
        {
            //トレースの実行
            Dictionary<string, TraceList> traceInfo = new();
            //操作対象のカメラのMACを取得する
            var targetCameras = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Select(c => c.MacAddress);
            //MACに合致するカメラのトレースリストを取得する
            _store.GetState().InformationState.CameraInformationTable.Where(c => targetCameras.Contains(c.Key)).ToList().ForEach(c => traceInfo.Add(c.Key, c.Value.TraceList.Entity));

            if (traceInfo.Count > 0)
            {
                _store.Dispatch(new MultiplePlayTraceClickedAction() { TraceInfo = traceInfo });
            }
        }

        /// <summary>
        /// Acts only when the group list is flagged changed, and reuses the cached _traceList
        /// without rebuilding it.
        /// </summary>
        private void StateChanged()
        {
            if (_store.GetState().ApplicationState.GroupList.IsChanged)
            {
                // Order matters: UpdateCanControlTraceArea reads the CanPrepareTrace and
                // CanExecuteTrace values set by the two calls before it.
                UpdateCanPrepareTrace();
                UpdateCanExecuteTrace();
                UpdateCanControlTraceArea();

                //ボタンの表示を更新
                UpdateTraceButtonDisplayInfo();
            }
        }

        private void InfoStateChanged()
        {
            // A change flag on any single camera's trace list is enough to trigger a full refresh.
            if (_store.GetState().InformationState.CameraInformationTable.Any(s => s.Value.TraceList.IsChanged))
            {
                // The cache must be rebuilt first, because every update below reads _traceList
                // rather than the store.
                UpdateTraceInfo();
                UpdateCanPrepareTrace();
                UpdateCanExecuteTrace();
                UpdateCanControlTraceArea();

                UpdateTraceButtonDisplayInfo();
            }
        }

        private void UpdateCanControlTraceArea()
        {
            // No selected group, or no controlled camera in it, yields false through the
            // null-conditional and ?? false.
            bool canControl = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.Any(c => c.DoesControl) ?? false;
            if (canControl)
            {
                // Even with controlled cameras, the area is disabled when all ten prepare flags
                // are false and CanExecuteTrace is false.
                if (CanPrepareTrace.All(can => !can) && !CanExecuteTrace)
                {
                    canControl = false;
                }
            }
            CanControlTraceArea = canControl;
        }

        /// <summary>
        /// Cache of every camera's trace list from the information table, keyed by MAC, replaced as
        /// a whole by UpdateTraceInfo.
        /// </summary>
        Dictionary<string, TraceList> _traceList = new();
        /// <summary>
        /// Serializes the rebuild of _traceList with the reads in UpdateCanPrepareTrace and
        /// UpdateCanExecuteTrace.
        /// </summary>
        readonly object _lockTraceList = new();
        private void UpdateTraceInfo()
        {
            lock (_lockTraceList)
            {
                // A fresh dictionary is assigned, so cameras no longer in the table drop out of
                // the cache.
                _traceList = new Dictionary<string, TraceList>();
                _store.GetState().InformationState.CameraInformationTable.ToList().ForEach(c => _traceList.Add(c.Key, c.Value.TraceList.Entity));
            }
        }

        private void ResetCanPrepareTrace()
        {
            CanPrepareTrace = new() { false, false, false, false, false, false, false, false, false, false };
        }

        private void UpdateCanPrepareTrace()
        {
            // If no camera in the selected group is controlled, every slot is reset to false.
            if (_store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
            {
                lock (_lockTraceList)
                {
                    //操作対象のカメラのMACを取得する
                    var targetCameras = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(i => i.DoesControl).Select(g => g.MacAddress).ToList();

                    List<bool> canPrepareTrace = new();
                    // Slot i+1 is enabled when any controlled camera in the cache has that trace
                    // recorded; for example, camera A recorded trace 3 and camera B did not, so
                    // index 2 becomes true.
                    for (var i = 0; i < _canPrepareTraceNumber; i++)
                    {
                        bool isRecorded = false;
                        //カメラに設定されている、指定したトレース番号のトレースが記録されているかを確認する
                        //一つ以上されていたらtrue それ以外はfalseにしていく
                        foreach (var pair in _traceList.Where(l => targetCameras.Contains(l.Key)))
                        {
                            // Checks that the number exists, then reads that trace by its number,
                            // so the list may be short or unordered.
                            if (pair.Value.Trace.Any(a => a.Number == i + 1))
                            {
                                Trace trace = pair.Value.Trace.First(a => a.Number == i + 1);
                                if (trace.IsRecord)
                                {
                                    isRecorded = true;
                                    break;
                                }
                            }
                        }
                        canPrepareTrace.Add(isRecorded);
                    }
                    // Assigning a new list raises the change notice that ObservesProperty needs to
                    // re-query the prepare command.
                    CanPrepareTrace = canPrepareTrace;
                }
            }
            else
            {
                ResetCanPrepareTrace();
            }
        }

        private void UpdateCanExecuteTrace()
        {
            //操作対象のカメラのMACを取得する
            var targetCameras = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(i => i.DoesControl).Select(g => g.MacAddress).ToList();

            if (_store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
            {
                lock (_lockTraceList)
                {
                    // True when at least one controlled camera's trace list is Prepared and none
                    // is Preparing, so Prepared plus Preparing gives false; the trailing Any only
                    // requires a controlled camera in the cache, which the Prepared check already
                    // implies.
                    CanExecuteTrace = _traceList.Where(l => targetCameras.Contains(l.Key)).Any(t => t.Value.State == TraceState.Prepared) && !_traceList.Where(l => targetCameras.Contains(l.Key)).Any(t => t.Value.State == TraceState.Preparing) ? _traceList.Any(l => targetCameras.Contains(l.Key)) : false;
                }
            }
            else
            {
                CanExecuteTrace = false;
            }
        }

        private void UpdateTraceThumbnail(List<Trace> target)
        {
            List<BitmapImage?> thumbnailList = new();

            int traceNumber = 1;
            while (traceNumber <= _canPrepareTraceNumber)
            {
                // SingleOrDefault throws if two traces share a number; a missing, unrecorded or
                // thumbnail-less slot gets null.
                var trace = target.SingleOrDefault(t => t.Number == traceNumber);
                if (trace is not null && trace.IsRecord && trace.Thumbnail != null)
                {
                    thumbnailList.Add(trace.Thumbnail);
                }
                else
                {
                    thumbnailList.Add(null);
                }
                traceNumber++;
            }

            ThumbnailList = thumbnailList;
        }

        private void UpdateTraceThumbnailAreaVisibility(List<Trace> traceList, string mac)
        {
            //現在選択しているグループのカメラの情報を取得する
            _store.GetState().InformationState.CameraInformationTable.TryGetValue(mac, out var info);
            // index is both the slot position and the trace number minus one; the loop runs once
            // per element, so a list with numbers 1, 2 and 5 checks slots 1 to 3 only.
            int index = 0;
            foreach (var _ in traceList)
            {
                var trace = traceList.SingleOrDefault(t => t.Number == index + 1);
                if (trace is not null)
                {
                    if (!trace.IsRecord)
                    {
                        // An unrecorded trace leaves all three flags for its slot hidden.
                        index++;
                        continue;
                    }

                    //カメラのサムネイルに対応していない
                    if (info is not null && !info.CanUseTraceThumbnail.Entity)
                    {
                        // When the MAC is missing from the table, info is null and the slot falls
                        // through to the stream check instead.
                        UnsupportedThumbnailVisibleList[index] = Visibility.Visible;
                    }
                    //サムネイルに対応しているが、ストリームがnull
                    else if (trace.Thumbnail?.StreamSource is null)
                    {
                        NotExistThumbnailVisibleList[index] = Visibility.Visible;
                    }
                    //それ以外
                    else
                    {
                        ThumbnailVisibleList[index] = Visibility.Visible;
                    }
                }
                index++;
            }
            // The elements were changed in place, which raises no notice by itself, so the three
            // lists are announced explicitly.
            RaisePropertyChanged(nameof(UnsupportedThumbnailVisibleList));
            RaisePropertyChanged(nameof(NotExistThumbnailVisibleList));
            RaisePropertyChanged(nameof(ThumbnailVisibleList));
        }

        private void UpdateTraceButtonDisplayInfo()
        {
            // Clearing names and thumbnails first means a slot not filled below shows nothing left
            // over from a previous camera.
            InitializeButtonData();

            //ボタン表示を初期化
            InitializeVisibility();

            //選択しているグループのカメラのMACを取得
            List<string> macAddresses = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Where(i => i.DoesControl).Select(g => g.MacAddress).ToList();

            // With more than one controlled camera, only the multi-selection marker is shown in
            // every slot.
            if (macAddresses.Count > 1)
            {
                MultiSelectedCameraVisibleList = Enumerable.Repeat(Visibility.Visible, _canPrepareTraceNumber).ToList();
                return;
            }

            // With no controlled camera, only the slot numbers are shown.
            if (macAddresses.Count == 0)
            {
                HeaderTraceNumberVisibleList = Enumerable.Repeat(Visibility.Visible, _canPrepareTraceNumber).ToList();
                return;
            }

            // With exactly one controlled camera, numbers and names are shown, and its cached
            // trace list fills in names, thumbnails and thumbnail visibility.
            HeaderTraceNumberVisibleList = Enumerable.Repeat(Visibility.Visible, _canPrepareTraceNumber).ToList();
            TraceNameVisibleList = Enumerable.Repeat(Visibility.Visible, _canPrepareTraceNumber).ToList();

            //トレース詳細を更新する
            if (_traceList.TryGetValue(macAddresses[0], out var updateInfo))
            {
                // An empty trace list keeps the blank names and null thumbnails set by
                // InitializeButtonData.
                if (updateInfo.Trace.Count > 0)
                {
                    //試験名情報を更新
                    UpdateTraceNames(updateInfo.Trace);
                    //トレースのサムネイルを更新
                    UpdateTraceThumbnail(updateInfo.Trace);
                }
                //サムネイル表示エリアの有無を設定する
                UpdateTraceThumbnailAreaVisibility(updateInfo.Trace, macAddresses[0]);
            }
        }

        /// <summary>
        /// Reads target by trace number for each of the ten names, so it may be short or unordered.
        /// Missing and unrecorded traces show an empty name.
        /// </summary>
        private void UpdateTraceNames(List<Trace> target)
        {
            List<string> nameList = new();
            var index = 0;
            // TraceNames serves only as a ten-step counter here, since InitializeButtonData has
            // just reset it to ten entries.
            TraceNames.ForEach(i =>
            {
                var trace = target.FirstOrDefault(t => t.Number == index + 1);
                if (trace is null || !trace.IsRecord)
                {
                    nameList.Add(string.Empty);
                }
                else
                {
                    nameList.Add(trace.Name);
                }
                index++;
            });
            TraceNames = nameList;
        }

        private void InitializeVisibility()
        {
            ThumbnailVisibleList = Enumerable.Repeat(Visibility.Hidden, _canPrepareTraceNumber).ToList();
            HeaderTraceNumberVisibleList = Enumerable.Repeat(Visibility.Hidden, _canPrepareTraceNumber).ToList();
            TraceNameVisibleList = Enumerable.Repeat(Visibility.Hidden, _canPrepareTraceNumber).ToList();
            UnsupportedThumbnailVisibleList = Enumerable.Repeat(Visibility.Hidden, _canPrepareTraceNumber).ToList();
            NotExistThumbnailVisibleList = Enumerable.Repeat(Visibility.Hidden, _canPrepareTraceNumber).ToList();
            MultiSelectedCameraVisibleList = Enumerable.Repeat(Visibility.Hidden, _canPrepareTraceNumber).ToList();
        }

        private void InitializeButtonData()
        {
            TraceNames = new(new string[_canPrepareTraceNumber]);
            ThumbnailList = Enumerable.Repeat<BitmapImage?>(null, _canPrepareTraceNumber).ToList();
        }
    }
}
