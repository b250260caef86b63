using System;
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Models.States;

namespace MultiCameraController.Dependency;

/// <summary>
/// The dependency rules between camera functions, and their evaluation against what a camera
/// reports. A function is usable as the first rule entry whose conditions all hold says; with
/// rules but no entry that holds it is disabled, and without rules it is enabled.
/// </summary>
public sealed class InformationViewDependencyList
{
    /// <summary>
    /// The current value of each function that a condition names, read from the camera's
    /// information.
    /// </summary>
    private static readonly Dictionary<ViewDependencyFunction, Func<CameraInformation, object?>> Values = new()
    {
        [ViewDependencyFunction.PTControl] = info => info.CanUsePTControl.Entity,
        [ViewDependencyFunction.FocusDetectFaceae] = info => info.CanUseFocusDetectFaceae.Entity,
        [ViewDependencyFunction.FocusDetectEye] = info => info.CanUseFocusDetectEye.Entity,
        [ViewDependencyFunction.FocusTarget] = info => info.CanUseFocusTarget.Entity,
        [ViewDependencyFunction.AutoFocusLock] = info => info.CanUseAutoFocusLock.Entity,
        [ViewDependencyFunction.Crop] = info => info.ColorbarMode.Entity,
    };

    private readonly List<InformationViewDependency> _dependencies = new()
    {
        Usable(ViewDependencyFunction.PTControl),
        Usable(ViewDependencyFunction.FocusDetectFaceae),
        Usable(ViewDependencyFunction.FocusDetectEye),
        Usable(ViewDependencyFunction.FocusTarget),
        Usable(ViewDependencyFunction.AutoFocusLock),
        // The crops cannot be used while the camera outputs colour bars.
        new InformationViewDependency
        {
            DependencySource = ViewDependencyFunction.Crop,
            List =
            {
                new DependencyList
                {
                    Status = CanUseStatus.Enable,
                    Function = ViewDependencyFunction.Crop,
                    Dependent = { new Condition { Function = ViewDependencyFunction.Crop, Value = { false } } },
                },
            },
        },
    };

    public static InformationViewDependencyList Instance { get; } = new();

    public CanUseStatus CheckDependency(CameraInformation information, ViewDependencyFunction function)
    {
        var dependency = _dependencies.SingleOrDefault(d => d.DependencySource == function);
        if (dependency == null)
        {
            return CanUseStatus.Enable;
        }

        var entry = dependency.List.FirstOrDefault(l => l.Dependent.All(c => c.Value.Contains(Values[c.Function](information))));
        return entry?.Status ?? CanUseStatus.Disable;
    }

    /// <summary>
    /// A function enabled while the camera reports it usable.
    /// </summary>
    private static InformationViewDependency Usable(ViewDependencyFunction function)
    {
        return new InformationViewDependency
        {
            DependencySource = function,
            List =
            {
                new DependencyList
                {
                    Status = CanUseStatus.Enable,
                    Function = function,
                    Dependent = { new Condition { Function = function, Value = { true } } },
                },
            },
        };
    }
}
