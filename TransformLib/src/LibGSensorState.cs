using Microsoft.Win32;

namespace TransformLib
{
    /// <summary>
    /// Reads Windows' screen auto-rotation setting, which the installer restores on uninstall.
    /// </summary>
    public class LibGSensorState
    {
        public enum AutoRotationState
        {
            Off,
            On
        }

        private const string AUTO_ROTATION_REG = @"SOFTWARE\Microsoft\Windows\CurrentVersion\AutoRotation";

        /// <summary>
        /// The DWORD "Enable" is 0 when rotation is locked. A missing key or value is Windows'
        /// default, which is on.
        /// </summary>
        public static AutoRotationState GetAutoRotationState()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AUTO_ROTATION_REG, false))
            {
                object value = key?.GetValue("Enable");
                if (value is int enable && enable == 0)
                    return AutoRotationState.Off;
                return AutoRotationState.On;
            }
        }
    }
}
