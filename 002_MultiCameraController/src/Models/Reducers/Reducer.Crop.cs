/*
 * Two state slices: a list of crop operations keyed by camera MAC address, and the single crop
 * slider operation. Entries are never changed in place. Each change builds a new list in which the
 * changed entries are copies made by Copy, through ChangeCropOperation or WithCanUse, so the
 * previous state's objects stay intact. Whether a camera's crops are usable is recomputed from its
 * information when it connects, and again when newly received information flips either crop's
 * usability.
 */
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// The crop panels' state: each registered camera's crop operation, and the crop scale being
/// changed on the image or with the slider.
/// </summary>
public sealed partial class Reducer
{
    private DetectChanged<List<CropOperation>> ReduceCropOperationList(DetectChanged<List<CropOperation>> current, IAction action)
    {
        var operations = current.Entity!;
        switch (action)
        {
            case CameraConnectedAction a:
                // A camera joins with both crops shown and crop 1 targeted; one that reconnects
                // keeps its choices.
                var kept = operations.SingleOrDefault(o => o.MacAddress == a.Camera.MacAddress)
                    ?? new CropOperation { MacAddress = a.Camera.MacAddress, SelectedTargetCrop = TargetCrop.Crop1, IsVisibleCrop1 = true, IsVisibleCrop2 = true };
                // Both the old entry for this MAC and the entry of any replaced camera are dropped
                // before appending, so the camera ends up last. For example, [A, B] with B
                // reconnecting gives [A, B'], and C replacing A gives [B, C].
                return current.Changed(operations
                    .Where(o => o.MacAddress != a.Camera.MacAddress && o.MacAddress != a.ReplacedMacAddress)
                    .Append(WithCanUse(kept, a.Information))
                    .ToList());

            // A delete for a MAC that has no entry falls through to the default case and leaves
            // the list unchanged.
            case DeleteCameraButtonClickedAction a when operations.Any(o => o.MacAddress == a.MacAddress):
                return current.Changed(operations.Where(o => o.MacAddress != a.MacAddress).ToList(), ChangeType.Decreased);

            case CameraInformationReceivedAction a when a.Information != null:
                var operation = operations.SingleOrDefault(o => o.MacAddress == a.MacAddress);
                var changed = operation == null ? null : WithCanUse(operation, a.Information);
                // The list is marked changed only when a usability flag flips. For example, crop 1
                // staying usable while crop 2 goes from false to true counts as a change. An
                // unknown MAC leaves the list unchanged.
                return changed == null || (changed.CanUseCrop1 == operation!.CanUseCrop1 && changed.CanUseCrop2 == operation.CanUseCrop2)
                    ? current.Unchanged()
                    : current.Changed(operations.Select(o => o == operation ? changed : o).ToList());

            case TargetCropButtonClickedAction a:
                // Marked changed even when the target stays, so the panels check the toggle that
                // a click on the checked one cleared.
                return ChangeCropOperation(current, a.MacAddress, o => o.SelectedTargetCrop = a.SelectedTargetCrop);

            // Any target other than Crop1 or Crop2 falls through to the default case.
            case VisibleCropButtonClickedAction a when a.SelectedTargetCrop == TargetCrop.Crop1:
                return ChangeCropOperation(current, a.MacAddress, o => o.IsVisibleCrop1 = a.IsVisible);

            case VisibleCropButtonClickedAction a when a.SelectedTargetCrop == TargetCrop.Crop2:
                return ChangeCropOperation(current, a.MacAddress, o => o.IsVisibleCrop2 = a.IsVisible);

            default:
                return current.Unchanged();
        }
    }

    private static DetectChanged<CropSliderOperation> ReduceCurrentCropSliderOperation(DetectChanged<CropSliderOperation> current, IAction action)
    {
        // Each slider action replaces the whole operation. IsChanging is true while the value
        // moves and false once it is set.
        return action switch
        {
            CropSliderValueChangingAction a => current.Changed(new CropSliderOperation { SelectedTargetCrop = a.SelectedTargetCrop, Scale = a.Scale, IsChanging = true }),
            CropSliderValueChangedAction a => current.Changed(new CropSliderOperation { SelectedTargetCrop = a.SelectedTargetCrop, Scale = a.Scale, IsChanging = false }),
            _ => current.Unchanged(),
        };
    }

    private static DetectChanged<List<CropOperation>> ChangeCropOperation(DetectChanged<List<CropOperation>> current, string macAddress, System.Action<CropOperation> change)
    {
        // An unknown MAC returns early, without building a new list.
        if (current.Entity!.All(o => o.MacAddress != macAddress))
        {
            return current.Unchanged();
        }

        return current.Changed(current.Entity!.Select(o =>
        {
            if (o.MacAddress != macAddress)
            {
                return o;
            }

            // The entry is copied before it is mutated, so the previous list's object is
            // untouched.
            var changed = Copy(o);
            change(changed);
            return changed;
        }).ToList());
    }

    /// <summary>
    /// A copy whose crops are usable where the camera can crop and has that crop.
    /// </summary>
    private static CropOperation WithCanUse(CropOperation operation, CameraInformation information)
    {
        var changed = Copy(operation);
        // A crop is usable only when the camera can crop and its crop list has that key. For
        // example, CanUseCrop true with keys {1} gives crop 1 true and crop 2 false.
        changed.CanUseCrop1 = information.CanUseCrop.Entity && information.CropList.Entity!.ContainsKey(1);
        changed.CanUseCrop2 = information.CanUseCrop.Entity && information.CropList.Entity!.ContainsKey(2);
        return changed;
    }

    /// <summary>
    /// Every CropOperation member must be listed here. A member not copied would fall back to its
    /// default on every change made through Copy.
    /// </summary>
    private static CropOperation Copy(CropOperation operation)
    {
        return new CropOperation
        {
            MacAddress = operation.MacAddress,
            CanUseCrop1 = operation.CanUseCrop1,
            CanUseCrop2 = operation.CanUseCrop2,
            SelectedTargetCrop = operation.SelectedTargetCrop,
            IsVisibleCrop1 = operation.IsVisibleCrop1,
            IsVisibleCrop2 = operation.IsVisibleCrop2,
        };
    }
}
