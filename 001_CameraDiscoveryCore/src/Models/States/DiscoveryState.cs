using System.Collections.Generic;

namespace CameraDiscoveryCore.Models.States
{
    /// <summary>
    /// State of camera discovery.
    /// </summary>
    public class DiscoveryState
    {
        /// <summary>
        /// Manipulate discovered camera information．
        /// </summary>
        public DetectChanged<List<DiscoveredCameraInfo>> CameraInfoList { get; set; } = new DetectChanged<List<DiscoveredCameraInfo>> { Entity = new List<DiscoveredCameraInfo>() };

        /// <summary>
        /// Find camera status.
        /// </summary>
        public DetectChanged<bool> CanFind { get; set; } = new DetectChanged<bool> { Entity = true };
    }
}
