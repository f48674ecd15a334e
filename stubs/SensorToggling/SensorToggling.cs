// Stand-in for the vendor program SensorToggling.exe, which toggles Windows' screen auto-rotation:
// it flips the DWORD Enable under HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\AutoRotation
// (0 off, 1 on; missing counts as on), the setting that TransformLib's LibGSensorState reads.
using Microsoft.Win32;

namespace SensorToggling
{
    class Program
    {
        static void Main()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\AutoRotation"))
            {
                object enable = key.GetValue("Enable", 1);
                key.SetValue("Enable", enable is int && (int)enable == 0 ? 1 : 0, RegistryValueKind.DWord);
            }
        }
    }
}
