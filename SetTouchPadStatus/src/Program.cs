/*
 * Switches a laptop touchpad on or off from the command line by loading a native library found
 * through a registry entry and calling its exports through delegates. Main turns the first
 * argument into a mode, ManageTouchpad creates a TouchPadControl, and SetTouchpadAvailable loads
 * the library, changes the state, then releases it. Loading binds the exports to delegate fields
 * that stay set only while hTPLib is non-zero, so every read or write must run between
 * LoadAsusTPLibrary and ReleaseAsusTPLibrary. When both high-priority exports exist, the override
 * level is set; otherwise the plain on/off status is changed. DLLWrapper binds kernel32 module
 * loading and turns export addresses into delegates.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace SetTouchPadStatus
{
    class Program
    {
        /// <summary>
        /// Only the exact string "1" as the first argument selects mode 1, which disables the
        /// touchpad. No arguments, "0" or any other text leaves mode 0, which enables it. Extra
        /// arguments are ignored.
        /// </summary>
        static void Main(string[] args)
        {
            int mode = 0;
            if (args != null && args.Count() > 0)
            {
                if (args[0] == "1")
                    mode = 1;
            }
            ManageTouchpad(mode);
        }

        /// <summary>
        /// Maps mode 1 to SetTouchpadAvailable(false) and every other value to true. A fresh
        /// TouchPadControl is made per call, so no loaded library carries over. The bool result is
        /// not checked: success or failure shows only in the console output, and an exception is
        /// printed instead of being rethrown.
        /// </summary>
        private static void ManageTouchpad(int mode)
        {
            try
            {
                
                if (mode == 1)
                {
                    Console.WriteLine($"trying SetTouchpadAvailable(false)");
                    var ts = new TouchPadControl();
                    ts.SetTouchpadAvailable(false);
                }
                else
                {
                    Console.WriteLine($"trying SetTouchpadAvailable(true)");
                    var ts = new TouchPadControl();
                    ts.SetTouchpadAvailable(true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Wraps one load of the native library. hTPLib and the delegate fields form the loaded
        /// state, which LoadAsusTPLibrary fills and ReleaseAsusTPLibrary clears.
        /// </summary>
        public class TouchPadControl
        {
            private const string ASUS_LOCAL_ENUM_REG = @"SOFTWARE\ASUS\ASUS Smart Gesture";
            /// <summary>
            /// These path pieces are appended to InstalledDir in order. X86_PATH, X64_PATH and
            /// ASUS_TP_DLL_NAME start with a backslash, while ASUS_APP_FOLDER does not.
            /// </summary>
            string ASUS_APP_FOLDER = "AsTPCenter";
            string X86_PATH = @"\x86";
            string X64_PATH = @"\x64";
            string ASUS_TP_DLL_NAME = @"\AsusTPApi.dll";
            /// <summary>
            /// Module handle returned by LoadLibrary. IntPtr.Zero means nothing is loaded, and both
            /// LoadAsusTPLibrary and ReleaseAsusTPLibrary test it.
            /// </summary>
            private IntPtr hTPLib = IntPtr.Zero;
            /// <summary>
            /// Plain status as exchanged with the library as an int: 0 is off and 1 is on. -1 is
            /// what this class returns when a get or set call reports failure.
            /// </summary>
            public enum TOUCHPAD_STATUS
            {
                ASUS_TP_ERROR = -1, 
                ASUS_TP_STATUS_OFF,
                ASUS_TP_STATUS_ON
            };

            /// <summary>
            /// Override level used by the high-priority exports. The log messages describe 0 as
            /// following the user's setting and 1 as force-disabling the touchpad; -1 marks a
            /// failed call on this side.
            /// </summary>
            public enum TOUCHPAD_HighPriorityStatus
            {
                ASUS_TP_HighPriorityStatus_ERROR = -1,
                ASUS_TP_HighPriorityStatus_BySettings = 0,
                ASUS_TP_HighPriorityStatus_ForceDisable = 1,
            }

            /// <summary>
            /// Signatures of the library exports. The code treats a true return as success, and the
            /// getters write their value through the ref int.
            /// </summary>
            delegate bool ATPDLL_AsusTPHwInit();
            delegate bool ATPDLL_AsusTPHwDeInit();
            delegate bool ATPDLL_GetTPStatus(ref int pnAsyncStreamStatus);
            delegate bool ATPDLL_SetTPStatus(int nAsyncStreamStatus);
            delegate bool ATPDLL_GetDrvLoadStatus();
            delegate bool ATPDLL_GetTPStatusHighPriority(ref int pnAsyncStreamStatus);
            delegate bool ATPDLL_SetTPStatusHighPriority(int nAsyncStreamStatus);

            /// <summary>
            /// All of these are non-null after a successful LoadAsusTPLibrary, except the two
            /// high-priority delegates, which stay null when the library lacks those exports.
            /// </summary>
            private ATPDLL_GetTPStatus pATPDLL_GetTPStatus;
            private ATPDLL_SetTPStatus pATPDLL_SetTPStatus;
            private ATPDLL_AsusTPHwInit pATPDLL_AsusTPHwInit;
            private ATPDLL_AsusTPHwDeInit pATPDLL_AsusTPHwDeInit;

            private ATPDLL_GetTPStatusHighPriority pATPDLL_GetTPStatusHighPriority;
            private ATPDLL_SetTPStatusHighPriority pATPDLL_SetTPStatusHighPriority;

            /// <summary>
            /// Returns an empty string if the key is absent or the registry access throws. A
            /// missing InstalledDir value yields the default text "NoValue", which is non-empty, so
            /// the caller still builds a path from it.
            /// </summary>
            private string AsusTPGetDllPath()
            {
                string path = "";
                try
                {
                    RegistryKey key;
                    // The key is opened read-only, since the second argument is false.
                    key = Registry.LocalMachine.OpenSubKey(ASUS_LOCAL_ENUM_REG, false);
                    if (key != null)
                    {
                        path = key.GetValue("InstalledDir", "NoValue").ToString();
                        key.Close();
                    }
                }
                catch (Exception)
                {
                }
                return path;
            }

            /// <summary>
            /// Builds the full library path, loads it, binds the exports and runs hardware init.
            /// Four exports are required; if one is missing, the module is freed, hTPLib is reset
            /// and the method returns false. The two high-priority exports are optional and are
            /// only logged. A true result leaves the library loaded, and the caller must later call
            /// ReleaseAsusTPLibrary.
            /// </summary>
            public bool LoadAsusTPLibrary()
            {
                // A second call on a loaded instance returns true at once and does not run init
                // again.
                if(hTPLib != IntPtr.Zero) // already loaded library
                    return true;

                string path = AsusTPGetDllPath();
                Console.WriteLine("Dll Path: " + path);
                if (path.Length != 0)
                {
                    // The bitness of the process, which must load the library, picks the subfolder.
                    // No separator is inserted before ASUS_APP_FOLDER, so InstalledDir must end
                    // with one. Example: "C:\Tools\" becomes "C:\Tools\AsTPCenter\x64\AsusTPApi.dll".
                    if (Environment.Is64BitProcess)
                        path = path + ASUS_APP_FOLDER + X64_PATH + ASUS_TP_DLL_NAME;
                    else
                        path = path + ASUS_APP_FOLDER + X86_PATH + ASUS_TP_DLL_NAME;
                    Console.WriteLine(path);
                    hTPLib = DLLWrapper.LoadLibrary(path);
                    Console.WriteLine("g_hTPLib != 0");
                    // GetFunctionAddress gives null for a missing export, so each required
                    // delegate is checked right after binding, and the failure path unwinds the
                    // load before returning.
                    pATPDLL_GetTPStatus = (ATPDLL_GetTPStatus)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_GetTPStatus", typeof(ATPDLL_GetTPStatus));

                    if (pATPDLL_GetTPStatus == null)
                    {
                        Console.WriteLine("ATPDLL_GetTPStatus fail.");
                        // Freeing and zeroing the handle keeps the guard at the top accurate, so a
                        // later call retries the whole load.
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }

                    pATPDLL_SetTPStatus = (ATPDLL_SetTPStatus)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_SetTPStatus", typeof(ATPDLL_SetTPStatus));

                    if (pATPDLL_SetTPStatus == null)
                    {
                        Console.WriteLine("ATPDLL_SetTPStatus fail.");
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }

                    // A missing optional export leaves its delegate null. The try block also
                    // swallows errors from creating the delegate. Either outcome only selects the
                    // plain status path in SetTouchpadAvailable.
                    try
                    {
                        pATPDLL_GetTPStatusHighPriority = (ATPDLL_GetTPStatusHighPriority)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_GetTPStatusHighPriority", typeof(ATPDLL_GetTPStatusHighPriority));
                    }
                    catch { }
                    if (pATPDLL_GetTPStatusHighPriority == null)
                        Console.WriteLine("pATPDLL_GetTPStatusHighPriority is null");
                    else
                        Console.WriteLine("pATPDLL_GetTPStatusHighPriority is not null !!!!!!");

                    try
                    {
                        pATPDLL_SetTPStatusHighPriority = (ATPDLL_SetTPStatusHighPriority)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_SetTPStatusHighPriority", typeof(ATPDLL_SetTPStatusHighPriority));
                    }
                    catch { }
                    if (pATPDLL_SetTPStatusHighPriority == null)
                        Console.WriteLine("pATPDLL_SetTPStatusHighPriority is null");
                    else
                        Console.WriteLine("pATPDLL_SetTPStatusHighPriority is not null !!!!!!");


                    // HwInit and HwDeInit are both bound before init runs, so a loaded library can
                    // be torn down by ReleaseAsusTPLibrary.
                    pATPDLL_AsusTPHwInit = (ATPDLL_AsusTPHwInit)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_AsusTPHwInit", typeof(ATPDLL_AsusTPHwInit));

                    if (pATPDLL_AsusTPHwInit == null)
                    {
                        Console.WriteLine("ATPDLL_AsusTPHwInit fail.");
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }

                    pATPDLL_AsusTPHwDeInit = (ATPDLL_AsusTPHwDeInit)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_AsusTPHwDeInit", typeof(ATPDLL_AsusTPHwDeInit));

                    if (pATPDLL_AsusTPHwDeInit == null)
                    {
                        Console.WriteLine("ATPDLL_AsusTPHwDeInit fail.");
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }
                }
                else
                {
                    Console.WriteLine("cannot get path");
                    return false;
                }
                // Init runs only after every required export has resolved. If init fails, the
                // library is released, so a repeated LoadAsusTPLibrary call starts a fresh load.
                if (!pATPDLL_AsusTPHwInit())
                {
                    Console.WriteLine("TP HW init fail.");
                    ReleaseAsusTPLibrary();
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Calls the deinit export before FreeLibrary, because the delegate points into the
            /// module and cannot run after it is unloaded. It then clears every delegate, so later
            /// calls throw NullReferenceException instead of calling into the unloaded module. On
            /// an unloaded instance it does nothing. It returns true in every case, including when
            /// deinit reports failure.
            /// </summary>
            public bool ReleaseAsusTPLibrary()
            {
                if (hTPLib != IntPtr.Zero)
                {
                    pATPDLL_AsusTPHwDeInit();
                    DLLWrapper.FreeLibrary(hTPLib);
                    hTPLib = IntPtr.Zero;

                    pATPDLL_GetTPStatus = null;
                    pATPDLL_SetTPStatus = null;
                    pATPDLL_GetTPStatusHighPriority = null;
                    pATPDLL_SetTPStatusHighPriority = null;
                    pATPDLL_AsusTPHwInit = null;
                    pATPDLL_AsusTPHwDeInit = null;
                }
                return true;
            }

            static void ConsoleWriteLine(string message)
            {
                Console.WriteLine(message);
            }


            /// <summary>
            /// Calls the get export with nStatus starting at 0 and casts whatever integer it
            /// writes, so a value other than 0 or 1 becomes an unnamed enum value. A false return
            /// maps to ASUS_TP_ERROR. The library must be loaded, because a null delegate throws.
            /// </summary>
            public TOUCHPAD_STATUS AsusTPStatusRead()
            {
                int nStatus = 0;
                if (pATPDLL_GetTPStatus(ref nStatus))
                    return (TOUCHPAD_STATUS)nStatus;
                return TOUCHPAD_STATUS.ASUS_TP_ERROR;
            }

            /// <summary>
            /// This requires a loaded library with the high-priority getter resolved. A null
            /// delegate here throws.
            /// </summary>
            public TOUCHPAD_HighPriorityStatus AsusTPHighPriorityStatusRead()
            {
                int nStatus = 0;
                // On success the result is logged by name and cast; for example, a written 1
                // returns ASUS_TP_HighPriorityStatus_ForceDisable. A false return gives
                // ASUS_TP_HighPriorityStatus_ERROR, whatever nStatus holds.
                if (pATPDLL_GetTPStatusHighPriority(ref nStatus))
                {
                    ConsoleWriteLine("pATPDLL_GetTPStatusHighPriority  success, result=" + ((TOUCHPAD_HighPriorityStatus)nStatus).ToString());
                    return (TOUCHPAD_HighPriorityStatus)nStatus;
                }
                return TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
            }

            /// <summary>
            /// Only ON and OFF are passed to the set export, as 1 and 0. ASUS_TP_ERROR or any other
            /// value returns false without calling the library. Otherwise the result is the
            /// export's own success flag.
            /// </summary>
            public bool AsusTPStatusWrite(TOUCHPAD_STATUS tpStatus)
            {
                int nStatus = 0;
                if (tpStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                    nStatus = (int)TOUCHPAD_STATUS.ASUS_TP_STATUS_ON;
                else if (tpStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                    nStatus = (int)TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF;
                else
                    return false;

                if (pATPDLL_SetTPStatus(nStatus))
                    return true;

                return false;
            }

            /// <summary>
            /// Toggles the plain status: a read of ON is written as OFF and a read of OFF as ON,
            /// and the new state is returned, or ASUS_TP_ERROR if the write fails. If the read
            /// gives ASUS_TP_ERROR or an unnamed value, nothing is written and that value is
            /// returned as is.
            /// </summary>
            public TOUCHPAD_STATUS AsusTPStatusSwitch()
            {
                TOUCHPAD_STATUS nStatus = AsusTPStatusRead();

                if (nStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                {
                    nStatus = TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF;
                    if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)) return TOUCHPAD_STATUS.ASUS_TP_ERROR;
                }
                else if (nStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                {
                    nStatus = TOUCHPAD_STATUS.ASUS_TP_STATUS_ON;
                    if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)) return TOUCHPAD_STATUS.ASUS_TP_ERROR;
                }

                return nStatus;
            }

            /// <summary>
            /// Each call is a full load-set-unload cycle, and the library is released before the
            /// result is decided. If both high-priority exports are present, the override path sets
            /// BySettings for on and ForceDisable for off; otherwise the plain status is set to ON
            /// or OFF. Returns true only when the chosen switch reports the requested state. A
            /// failed load, a failed set or any exception gives false.
            /// </summary>
            public bool SetTouchpadAvailable(bool on)
            {
                bool result = false;
                try
                {
                    if (on)
                    {
                        if (LoadAsusTPLibrary())
                        {
                            // In the override path, turning on sets BySettings and does not write
                            // the plain ON status.
                            if (pATPDLL_SetTPStatusHighPriority != null && pATPDLL_GetTPStatusHighPriority != null)
                            {
                                TOUCHPAD_HighPriorityStatus mResult;
                                mResult = AsusTPHighPriorityStatusSwitch(TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings);
                                // Release happens before the result is examined, so the delegates
                                // are already null here and only the returned value is used.
                                ReleaseAsusTPLibrary();
                                if (mResult == TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR)
                                {
                                    result = false;
                                }
                                else
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                TOUCHPAD_STATUS mResult;
                                mResult = AsusTPStatusSwitch(TOUCHPAD_STATUS.ASUS_TP_STATUS_ON);
                                ReleaseAsusTPLibrary();
                                if (mResult == TOUCHPAD_STATUS.ASUS_TP_ERROR)
                                {
                                    result = false;
                                }
                                else if (mResult == TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                                {
                                    result = true;
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine("LoadASUSTPLibrary fail");
                        }
                    }
                    else
                    {
                        // Mirror of the enable branch: the override path writes ForceDisable and
                        // the plain path writes OFF.
                        if (LoadAsusTPLibrary())
                        {
                            if (pATPDLL_SetTPStatusHighPriority != null && pATPDLL_GetTPStatusHighPriority != null)
                            {
                                TOUCHPAD_HighPriorityStatus mResult;
                                mResult = AsusTPHighPriorityStatusSwitch(TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable);
                                ReleaseAsusTPLibrary();
                                if (mResult == TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR)
                                {
                                    result = false;
                                }
                                else if (mResult == TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                TOUCHPAD_STATUS mResult;
                                mResult = AsusTPStatusSwitch(TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF);
                                ReleaseAsusTPLibrary();
                                if (mResult == TOUCHPAD_STATUS.ASUS_TP_ERROR)
                                {
                                    result = false;
                                }
                                else if (mResult == TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                                {
                                    result = true;
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine("LoadASUSTPLibrary fail");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                
                return result;

            }
            /// <summary>
            /// Writes mode only when the read shows a different state, so a touchpad already in
            /// that state gets no write. Example: mode ON with a read of OFF writes 1 and returns
            /// ON, or ASUS_TP_ERROR if the write fails; a read of ON returns ON untouched. A read
            /// of ASUS_TP_ERROR also counts as different and triggers a write. Any mode other than
            /// ON and OFF returns ASUS_TP_ERROR without calling the library.
            /// </summary>
            private TOUCHPAD_STATUS AsusTPStatusSwitch(TOUCHPAD_STATUS mode)
            {
                TOUCHPAD_STATUS nResult;
                Console.WriteLine("enter AsusTPStatusSwitch");
                switch (mode)
                {
                    case TOUCHPAD_STATUS.ASUS_TP_STATUS_ON:
                        nResult = AsusTPStatusRead();
                        Console.WriteLine("status:" + nResult.ToString());
                        if (nResult != TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                        {
                            Console.WriteLine("Status: Off, trying to turn On...");
                            nResult = TOUCHPAD_STATUS.ASUS_TP_STATUS_ON;
                            if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_ON))
                            {
                                nResult = TOUCHPAD_STATUS.ASUS_TP_ERROR;
                                Console.WriteLine("...failed");
                            }
                        }
                        else
                        {
                            Console.WriteLine("Status: On, trying to turn On, do nothing.");
                        }
                        break;
                    case TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF:
                        nResult = AsusTPStatusRead();
                        Console.WriteLine("status:" + nResult.ToString());
                        if (nResult != TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                        {
                            Console.WriteLine("Status: On, trying to turn Off...");
                            nResult = TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF;
                            if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF))
                            {
                                nResult = TOUCHPAD_STATUS.ASUS_TP_ERROR;
                                Console.WriteLine("...failed");
                            }
                        }
                        else
                        {
                            Console.WriteLine("Status: Off, trying to turn Off, do nothing.");
                        }
                        break;
                    default:
                        nResult = TOUCHPAD_STATUS.ASUS_TP_ERROR;
                        break;
                }
                Console.WriteLine("exit AsusTPStatusSwitch");
                return nResult;
            }

            /// <summary>
            /// Writes the requested override level through the high-priority set export and returns
            /// it, or returns ASUS_TP_HighPriorityStatus_ERROR if the export reports failure.
            /// Unlike the plain switch, it writes even when the level is already in place. Any mode
            /// other than ForceDisable and BySettings returns the error value without a call.
            /// </summary>
            private TOUCHPAD_HighPriorityStatus AsusTPHighPriorityStatusSwitch(TOUCHPAD_HighPriorityStatus mode)
            {

                TOUCHPAD_HighPriorityStatus nResult;

                switch (mode)
                {
                    case TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable:
                        // Both high-priority delegates must be bound here; SetTouchpadAvailable
                        // checks this before calling.
                        nResult = AsusTPHighPriorityStatusRead();
                        nResult = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable;
                        if (!pATPDLL_SetTPStatusHighPriority((int)TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable))
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority force disable TP result = false ASUS_TP_HighPriorityStatus_ERROR");
                            nResult = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
                        }
                        else
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority force disable TP result = success");
                        }
                        break;
                    case TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings:
                        nResult = AsusTPHighPriorityStatusRead();
                        nResult = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings;
                        if (!pATPDLL_SetTPStatusHighPriority((int)TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings))
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority set to user's setting result = false ASUS_TP_HighPriorityStatus_ERROR");
                            nResult = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
                        }
                        else
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority set to user's setting result = success");
                        }
                        break;
                    default:
                        nResult = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
                        break;
                }
                return nResult;
            }
        }
        /// <summary>
        /// Thin kernel32 bindings for loading a module, finding exports and unloading it, plus
        /// helpers that turn a native function pointer into a delegate of a given type.
        /// </summary>
        public class DLLWrapper
        {
            /// <summary>
            /// With the default ANSI marshaling and no exact spelling, the runtime binds this to
            /// LoadLibraryA. It returns IntPtr.Zero on failure, and SetLastError keeps the error
            /// code readable through Marshal.GetLastWin32Error.
            /// </summary>
            [DllImport("kernel32", SetLastError = true)]
            internal static extern IntPtr LoadLibrary(string lpLibName);

            /// <summary>
            /// Export names are passed as ANSI strings, which is the only form GetProcAddress
            /// accepts.
            /// </summary>
            [DllImport("kernel32", SetLastError = true)]
            internal static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

            [DllImport("kernel32", SetLastError = true)]
            internal static extern bool FreeLibrary(IntPtr hModule);

            /// <summary>
            /// Looks up functionName in the loaded module and wraps the address in a delegate of
            /// type t. A missing export returns null instead of throwing. t must match the export's
            /// real signature, since calls go through it.
            /// </summary>
            public static Delegate GetFunctionAddress(IntPtr dllModule, string functionName, Type t)
            {
                IntPtr address = GetProcAddress(dllModule, functionName);
                if (address == IntPtr.Zero)
                {
                    return null;
                }
                return Marshal.GetDelegateForFunctionPointer(address, t);
            }

            /// <summary>
            /// Wraps an address obtained elsewhere in the same way; zero returns null.
            /// </summary>
            public static Delegate GetDelegateFromIntPtr(IntPtr address, Type t)
            {
                if (address == IntPtr.Zero)
                {
                    return null;
                }

                return Marshal.GetDelegateForFunctionPointer(address, t);
            }

            /// <summary>
            /// Int overload: the value is widened to IntPtr, so only addresses that fit in 32 bits
            /// can be passed this way.
            /// </summary>
            public static Delegate GetDelegateFromIntPtr(int address, Type t)
            {
                if (address == 0)
                {
                    return null;
                }

                return Marshal.GetDelegateForFunctionPointer(new IntPtr(address), t);
            }
        }
    }
}
