using System.Linq;
using System.Text.RegularExpressions;

namespace MultiCameraController.ViewModels;

/// <summary>
/// A discovered camera as the find dialog lists it.
/// </summary>
public class ObservableDiscoveredCamera
{
    public ObservableDiscoveredCamera(DiscoveredCameraInfo camera)
    {
        MacAddress = ConvertMacAddressToDisplayFormat(camera.MacAddress);
        ModelName = camera.ModelName;
        SerialNumber = camera.SerialNumber;
        IPv4Address = camera.Ipv4Address;
    }

    public string MacAddress { get; }

    public string ModelName { get; }

    public string SerialNumber { get; }

    public string IPv4Address { get; }

    /// <summary>
    /// Upper-case hex pairs joined by '-', whatever separators and case the MAC came with.
    /// </summary>
    public static string ConvertMacAddressToDisplayFormat(string macAddress)
    {
        return string.Join("-", Regex.Matches(macAddress ?? string.Empty, "[0-9a-f]{2}", RegexOptions.IgnoreCase).Select(m => m.Value.ToUpperInvariant()));
    }
}
