// Stand-in for the DirectInput joystick device (SharpDX.DirectInput is not served here): only the
// members the program's JoystickIO and DirectInputManager call, written from those callers. It
// reports no device unless a test's own call to DirectInput.AttachStandInDevice attaches one; the
// test then sets that device's state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharpDX.DirectInput
{
    /// <summary>The kinds of device the program asks for.</summary>
    public enum DeviceType
    {
        Joystick,
        Gamepad,
    }

    /// <summary>Which devices GetDevices lists.</summary>
    public enum DeviceEnumerationFlags
    {
        AllDevices,
        AttachedOnly,
    }

    /// <summary>One device as the system lists it.</summary>
    public class DeviceInstance
    {
        public Guid InstanceGuid { get; set; }

        public string ProductName { get; set; } = string.Empty;

        public DeviceType Type { get; set; }
    }

    /// <summary>
    /// A joystick's state: axes from 0 to 65535 (centre 32767), two sliders, four point-of-view
    /// hats in hundredths of a degree clockwise from north (-1 centred) and 128 buttons.
    /// </summary>
    public class JoystickState
    {
        public int X { get; set; } = 32767;

        public int Y { get; set; } = 32767;

        public int Z { get; set; } = 32767;

        public int RotationX { get; set; } = 32767;

        public int RotationY { get; set; } = 32767;

        public int RotationZ { get; set; } = 32767;

        public int[] Sliders { get; set; } = new int[2];

        public int[] PointOfViewControllers { get; set; } = { -1, -1, -1, -1 };

        public bool[] Buttons { get; set; } = new bool[128];

        internal JoystickState Copy()
        {
            return new JoystickState
            {
                X = X,
                Y = Y,
                Z = Z,
                RotationX = RotationX,
                RotationY = RotationY,
                RotationZ = RotationZ,
                Sliders = (int[])Sliders.Clone(),
                PointOfViewControllers = (int[])PointOfViewControllers.Clone(),
                Buttons = (bool[])Buttons.Clone(),
            };
        }
    }

    /// <summary>The system's input devices.</summary>
    public class DirectInput : IDisposable
    {
        private static readonly List<(DeviceInstance Instance, JoystickState State)> _attached = new();

        /// <summary>
        /// Stand-in only: attaches a device of the given kind and returns its state, which the
        /// caller changes as a person at the stick would. Devices stay attached until
        /// DetachStandInDevices.
        /// </summary>
        public static JoystickState AttachStandInDevice(string productName, DeviceType type = DeviceType.Joystick)
        {
            var state = new JoystickState();
            lock (_attached)
            {
                _attached.Add((new DeviceInstance { InstanceGuid = Guid.NewGuid(), ProductName = productName, Type = type }, state));
            }

            return state;
        }

        /// <summary>Stand-in only: removes every attached device.</summary>
        public static void DetachStandInDevices()
        {
            lock (_attached)
            {
                _attached.Clear();
            }
        }

        public IList<DeviceInstance> GetDevices(DeviceType deviceType, DeviceEnumerationFlags enumerationFlags)
        {
            lock (_attached)
            {
                return _attached.Where(d => d.Instance.Type == deviceType).Select(d => d.Instance).ToList();
            }
        }

        internal static JoystickState? StateOf(Guid instanceGuid)
        {
            lock (_attached)
            {
                return _attached.Where(d => d.Instance.InstanceGuid == instanceGuid).Select(d => d.State).FirstOrDefault();
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Thrown when a device can no longer be read (it was unplugged).</summary>
    public class SharpDXException : Exception
    {
        public SharpDXException(string message)
            : base(message)
        {
        }
    }

    /// <summary>One opened joystick.</summary>
    public class Joystick : IDisposable
    {
        private readonly Guid _instanceGuid;

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            _instanceGuid = instanceGuid;
        }

        public void Acquire()
        {
        }

        public void Poll()
        {
        }

        /// <summary>A copy of the device's state; throws once the device is detached.</summary>
        public JoystickState GetCurrentState()
        {
            return DirectInput.StateOf(_instanceGuid)?.Copy() ?? throw new SharpDXException("The device is not attached.");
        }

        public void Unacquire()
        {
        }

        public void Dispose()
        {
        }
    }
}
