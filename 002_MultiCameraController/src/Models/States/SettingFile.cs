using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The settings file written by an export and read by an import (JSON). Each section is optional:
/// an export writes the chosen ones, an import applies the chosen ones of those the file holds.
/// </summary>
public class SettingFile
{
    public List<Camera>? CameraList { get; set; }

    public JoystickKeyAssignmentSetting? JoystickKeyAssignment { get; set; }

    public PanTiltDirectionSetting? PTDirection { get; set; }

    public ApplicationConfigSetting? ApplicationConfig { get; set; }
}
