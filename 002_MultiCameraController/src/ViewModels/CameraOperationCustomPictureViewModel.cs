/*
 * Keeps a custom-picture selection panel in step with a Redux store and sends user choices back to
 * it as actions. The constructor subscribes to two store projections. Application-state updates
 * refresh the panel through UpdateControlEnable. Information-state updates refresh it only when
 * the camera's custom-picture or colorbar data changed. Each refresh first decides whether exactly
 * one controlled camera can be operated, then either merges that camera's picture rows into
 * CustomPictureList or clears the panel. The two commands dispatch selection and protect actions,
 * and whether they can run follows the matching enable flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using Redux;

namespace MultiCameraController.ViewModels;

public class CameraOperationCustomPictureViewModel : BindableBase
{
	/// <summary>
	/// Source of all displayed data and target of every dispatched action; the state is read again
	/// with GetState on each refresh rather than kept.
	/// </summary>
	private readonly IStore<State> _store;

	private ObservableCollection<ObservableCustomPicture> _customPictureList = new ObservableCollection<ObservableCustomPicture>();

	private int? _currentCustomPictureValue;

	private bool _canCustomPictureControl;

	private bool _canCustomPictureProtectChange;

	private bool _isProtectOnSelected;

	private DelegateCommand<int?>? _onCustomPictureSelectionChanged;

	private DelegateCommand<bool?>? _onProtectChanged;

	public ObservableCollection<ObservableCustomPicture> CustomPictureList
	{
		get
		{
			return _customPictureList;
		}
		set
		{
			SetProperty(ref _customPictureList, value);
		}
	}

	public int? CurrentCustomPictureValue
	{
		get
		{
			return _currentCustomPictureValue;
		}
		set
		{
			SetProperty(ref _currentCustomPictureValue, value);
		}
	}

	public bool CanCustomPictureControl
	{
		get
		{
			return _canCustomPictureControl;
		}
		set
		{
			SetProperty(ref _canCustomPictureControl, value);
		}
	}

	public bool CanCustomPictureProtectChange
	{
		get
		{
			return _canCustomPictureProtectChange;
		}
		set
		{
			SetProperty(ref _canCustomPictureProtectChange, value);
		}
	}

	public bool IsProtectOnSelected
	{
		get
		{
			return _isProtectOnSelected;
		}
		set
		{
			SetProperty(ref _isProtectOnSelected, value);
		}
	}

	/// <summary>
	/// Created on first access; ObservesProperty re-evaluates CanExecute whenever
	/// CanCustomPictureControl raises a change, so the bound control enables and disables with the
	/// flag.
	/// </summary>
	public DelegateCommand<int?> OnCustomPictureSelectionChanged => _onCustomPictureSelectionChanged ?? (_onCustomPictureSelectionChanged = new DelegateCommand<int?>(value =>
	{
		ChangeCustomPicture(value);
	}, _ => CanCustomPictureControl).ObservesProperty(() => CanCustomPictureControl));

	/// <summary>
	/// Created the same way, gated by CanCustomPictureProtectChange.
	/// </summary>
	public DelegateCommand<bool?> OnProtectChanged => _onProtectChanged ?? (_onProtectChanged = new DelegateCommand<bool?>(value =>
	{
		ChangeProtect(value);
	}, _ => CanCustomPictureProtectChange).ObservesProperty(() => CanCustomPictureProtectChange));

	public CameraOperationCustomPictureViewModel(IStore<State> store)
	{
		_store = store;
		// Each subscription fires only when its projected value differs from the previous one, so
		// other store updates do not trigger a refresh.
		_store.Select(state => new { state.ApplicationState }).DistinctUntilChanged().Subscribe(_ =>
		{
			StateChanged();
		});
		_store.Select(state => new { state.InformationState }).DistinctUntilChanged().Subscribe(_ =>
		{
			InfoStateChanged();
		});
	}

	private void StateChanged()
	{
		// Application-state updates refresh the panel only when the group list or the camera list
		// changed, so unrelated application changes leave the list untouched.
		if (_store.GetState().ApplicationState.GroupList.IsChanged || _store.GetState().ApplicationState.CameraList.IsChanged)
		{
			UpdateControlEnable(isInfoChange: false);
		}
	}

	private void ChangeCustomPicture(int? value)
	{
		if (value.HasValue)
		{
			_store.Dispatch(new CustomPictureChangeAction
			{
				Value = value.Value
			});
		}
	}

	/// <summary>
	/// A null value from the view sends nothing; true maps to On and false to Off, and the action
	/// targets the currently selected picture number.
	/// </summary>
	private void ChangeProtect(bool? value)
	{
		if (value.HasValue)
		{
			_store.Dispatch(new CustomPictureProtectChangeAction
			{
				Value = CurrentCustomPictureValue.Value,
				Mode = (value.Value ? CustomPictureProtectMode.On : CustomPictureProtectMode.Off)
			});
		}
	}

	private void UpdateCustomPicture(CameraInformation info)
	{
		CanCustomPictureProtectChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.CustomPictureProtect) == CanUseStatus.Enable;
		bool isAdded = false;
		// Rows are matched by Number: existing entries are updated in place, so bound items keep
		// their identity, unknown numbers are appended, and numbers the camera no longer reports
		// are removed.
		foreach (ObservableCustomPicture stale in CustomPictureList.Where(u => !info.CustomPicture.Entity.CustomPictureList.Any(cp => cp.Number == u.Number)).ToList())
		{
			CustomPictureList.Remove(stale);
		}
		foreach (CustomPictureRow customPicture in info.CustomPicture.Entity.CustomPictureList)
		{
			ObservableCustomPicture observableCustomPicture = CustomPictureList.FirstOrDefault(u => u.Number == customPicture.Number);
			if (observableCustomPicture != null)
			{
				observableCustomPicture.Name = customPicture.Name;
				observableCustomPicture.IsProtect = customPicture.Protect == CustomPictureProtectMode.On;
				continue;
			}
			CustomPictureList.Add(new ObservableCustomPicture(customPicture.Number, customPicture.Name, customPicture.Protect == CustomPictureProtectMode.On));
			isAdded = true;
		}
		if (isAdded)
		{
			// Appended rows land at the end, so the list is rebuilt sorted by Number and
			// reassigned, which raises a property change for the binding. For example, existing 1
			// and 3 plus a new 2 gives 1, 3, 2, reordered to 1, 2, 3. When nothing was added, the
			// existing order is kept.
			CustomPictureList = new ObservableCollection<ObservableCustomPicture>(CustomPictureList.OrderBy(c => c.Number));
		}
		CurrentCustomPictureValue = info.CustomPicture.Entity.CurrentCustomPictureValue;
		CustomPictureRow customPictureRow = info.CustomPicture.Entity.CustomPictureList.FirstOrDefault(cp => cp.Number == CurrentCustomPictureValue.Value);
		// The protect state of the selection comes from the camera's own row; with no row for the
		// current number it is false.
		IsProtectOnSelected = customPictureRow != null && customPictureRow.Protect == CustomPictureProtectMode.On;
	}

	private void ClearCustomPicture()
	{
		CanCustomPictureProtectChange = false;
		IsProtectOnSelected = false;
		CustomPictureList.Clear();
	}

	/// <summary>
	/// True only when exactly one camera in the selected group is controlled, that camera has an
	/// information entry, and the CustomPicture dependency is Enable; with two controlled cameras
	/// the count check fails and control is off.
	/// </summary>
	private bool UpdateCanCustomPictureControl()
	{
		IEnumerable<GroupCamera> controlledCameras = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl);
		return controlledCameras.Count() == 1 && _store.GetState().InformationState.CameraInformationTable.TryGetValue(controlledCameras.Single().MacAddress, out var info) && InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.CustomPicture) == CanUseStatus.Enable;
	}

	private void InfoStateChanged()
	{
		CanCustomPictureControl = UpdateCanCustomPictureControl();
		if (CanCustomPictureControl)
		{
			State state = _store.GetState();
			string macAddress = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
			if (macAddress != null && state.InformationState.CameraInformationTable.TryGetValue(macAddress, out var _))
			{
				UpdateControlEnable(isInfoChange: true);
			}
		}
	}

	private void UpdateControlEnable(bool isInfoChange)
	{
		CanCustomPictureControl = UpdateCanCustomPictureControl();
		if (CanCustomPictureControl)
		{
			State state = _store.GetState();
			string target = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
			CameraState? cameraState = state.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == target)?.State;
			// Updating also requires the target camera to be Connectable; otherwise the flag is
			// forced back to false and the panel is cleared.
			if (target != null && state.InformationState.CameraInformationTable.TryGetValue(target, out var info) && cameraState == CameraState.Connectable)
			{
				if (isInfoChange)
				{
					// Information-state updates rebuild only when this camera's custom-picture or
					// colorbar data changed; application-state updates always rebuild.
					if (!info.CustomPicture.IsChanged && !info.ColorbarMode.IsChanged)
					{
						return;
					}
					UpdateCustomPicture(info);
				}
				else
				{
					UpdateCustomPicture(info);
				}
			}
			else
			{
				CanCustomPictureControl = false;
				ClearControlEnable();
			}
		}
		else
		{
			// No single controllable camera: empty the list and disable protect changes.
			ClearControlEnable();
		}
	}

	private void ClearControlEnable()
	{
		ClearCustomPicture();
	}
}
