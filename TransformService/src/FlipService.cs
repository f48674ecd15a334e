using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Timers;
using ConfigLib;
using TransformService.MyClass;

namespace TransformService
{
    /// <summary>
    /// Reads the G-sensor once a second and, on every change between notebook and tablet mode
    /// (the first reading included), switches the keyboard, touch pad and Wi-Fi power and shows
    /// the notification.
    /// </summary>
    public class FlipService : ServiceBase
    {
        private readonly Timer _timer = new Timer(1000);
        private readonly object _lock = new object();
        // Null until the first reading, so that reading always counts as a change.
        private bool? _tablet;

        public FlipService()
        {
            ServiceName = "TransformService";
            _timer.Elapsed += (sender, e) => CheckMode();
        }

        protected override void OnStart(string[] args)
        {
            _timer.Start();
        }

        protected override void OnStop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Tablet mode is the keyboard base turned face down: its accelerometer's Z reading above 0.
        /// </summary>
        public static bool IsTabletMode(GSensorData data)
        {
            return data.Z > 0;
        }

        private void CheckMode()
        {
            // Ticks that come while a change is still being applied wait for it.
            lock (_lock)
            {
                GSensorData data = BoschSensor.GetData();
                if (data == null)
                    return;

                bool tablet = IsTabletMode(data);
                if (_tablet == tablet)
                    return;
                _tablet = tablet;

                try
                {
                    // Set means notebook (laptop) mode, reset means tablet mode.
                    ATKEvents.SetLightKeyboardWithEvent(!tablet);
                }
                catch (Exception)
                {
                }
                RunHelper("SetTouchPadStatus.exe", tablet ? "1" : "0", true);
                RunHelper("WifiControl.exe", tablet ? "0" : "1", true);

                try
                {
                    Config config = new Config();
                    config.LoadFromFile();
                    if (config.ShowToast)
                        RunHelper("TransformNotifier.exe", tablet ? "Tablet" : "Notebook", false);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Starts a program of the suite from the service's own folder. A step that fails is
        /// swallowed, so one missing helper does not stop the others. The notifier stays open
        /// until its toast goes, so it is not waited for.
        /// </summary>
        private static void RunHelper(string fileName, string argument, bool wait)
        {
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                    process.StartInfo.Arguments = argument;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.Start();
                    if (wait)
                        process.WaitForExit();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
