/*
 * Signals two named global kernel events that another process is expected to create and watch. The
 * first event carries an on/off flag through set or reset, and the second is then set to announce
 * that the flag may have changed.
 */
using System;
using System.Runtime.InteropServices;

namespace TransformService.MyClass
{
    public class ATKEvents
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);
        [DllImport("kernel32.dll")]
        internal static extern bool SetEvent(IntPtr hEvent);
        [DllImport("kernel32.dll")]
        internal static extern bool ResetEvent(IntPtr hEvent);
        [DllImport("kernel32.dll")]
        internal static extern bool CloseHandle(IntPtr hObject);

        private const uint STANDARD_RIGHTS_REQUIRED = 0x000F0000;
        private const uint SYNCHRONIZE = 0x00100000;
        private const uint EVENT_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SYNCHRONIZE | 0x3);

        private const uint EVENT_MODIFY_STATE = 0x2;
        private const long ERROR_FILE_NOT_FOUND = 0x2L;

        public static void SetLightKeyboardWithEvent(bool bEnable)
        {
            // Opening with only the modify-state right is enough for SetEvent and ResetEvent. If
            // the event does not exist or access is refused, OpenEvent returns zero and this step
            // is skipped silently.
            IntPtr hEvent = OpenEvent(EVENT_MODIFY_STATE, false, @"Global\BRIVERIA ASLDRSrv Laptop Mode Event");

            if (hEvent != IntPtr.Zero)
            {
                if (bEnable)
                    SetEvent(hEvent);
                else
                    ResetEvent(hEvent);
                CloseHandle(hEvent);
            }
            // The change event is set after the flag event is updated, so a listener woken by it
            // sees the new flag state. It is set even when the first event could not be opened.
            IntPtr hEventModeChange = OpenEvent(EVENT_MODIFY_STATE, false, @"Global\BRIVERIA ASLDRSrv Mode Change Event");

            if (hEventModeChange != IntPtr.Zero)
            {
                SetEvent(hEventModeChange);
                CloseHandle(hEventModeChange);
            }
        }
    }
}
