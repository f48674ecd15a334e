/*
 * Runs the transform service under mono-service against a sensor file and checks what it does as
 * the keyboard base's Z reading changes sign. The constructor lays out app/ with the service, its
 * config and the helper programs, and puts the vendor tool copy under both the tool name and the
 * notifier name. It also sets the product name and touch pad registry values and creates both
 * event files holding "0". Each test writes sensors.xml, starts the service, then polls tools.log,
 * where each tool run appears as its name and arguments. It then checks the event files and
 * touchpad.state, and the service is killed in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service as mono-service drives it, installed in app/ beside the suite's programs it
    /// starts, on the sensor, event, touch pad, WMI and vendor tool stand-ins. The notifier is the
    /// recording stand-in here, as the real one needs Windows.
    /// </summary>
    public class TransformServiceTests : TestFolder
    {
        /// <summary>
        /// The service writes "1" or "0" into these files. The laptop mode event reads "1" for
        /// Notebook and "0" for Tablet, and the mode change event gets "1" on each switch.
        /// </summary>
        private const string LaptopMode = "events/Global/BRIVERIA ASLDRSrv Laptop Mode Event";
        private const string ModeChange = "events/Global/BRIVERIA ASLDRSrv Mode Change Event";

        public TransformServiceTests()
        {
            Directory.CreateDirectory(this["app/WifiPower"]);
            foreach (string file in new[] { "TransformService.exe", "TransformService.exe.config", "ConfigLib.dll", "Windows7.Sensors.dll",
                "libkernel32.so", "SetTouchPadStatus.exe", "WifiControl.exe", "WmiStandIn.dll" })
                File.Copy(Path.Combine(Programs.Out, file), this["app/" + file]);
            File.Copy(Path.Combine(Programs.Out, "wifiSetting.xml"), this["app/WifiPower/wifiSetting.xml"]);
            File.Copy(Path.Combine(Programs.Out, "stubs", "VendorTool.exe"), this["app/WifiPowerTool.exe"]);
            File.Copy(Path.Combine(Programs.Out, "stubs", "VendorTool.exe"), this["app/TransformNotifier.exe"]);
            // Links the backslash-joined name the service's helper checks to the real tool, so the
            // check and the start both reach one file.
            LinkBackslashPath(this["app\\WifiPowerTool.exe"]);
            // Both wmi.xml and the state and log files sit at the test root, beside app/.
            File.Copy(Path.Combine(Programs.Out, "..", "stubs", "data", "wmi.xml"), this["wmi.xml"]);
            Programs.SetRegistryKey(this, @"SYSTEM\HardwareConfig\Current", "SystemProductName", "BR-Flip 14");
            // Points the touch pad path at the build output, so SetTouchPadStatus loads the full
            // library from AsTPCenter/x64 there.
            Programs.SetRegistryKey(this, @"SOFTWARE\ASUS\ASUS Smart Gesture", "InstalledDir", Programs.Out + "/");
            Directory.CreateDirectory(this["events/Global"]);
            File.WriteAllText(this[LaptopMode], "0");
            File.WriteAllText(this[ModeChange], "0");
        }

        private void StartService()
        {
            // -l names the lock file that receives the service's pid, which StopService reads
            // back. -d makes app/ the working folder.
            Programs.Start(this, "mono-service", "-l:" + this["service.lock"] + " -d:" + this["app"] + " " + this["app/TransformService.exe"]);
        }

        private void StopService()
        {
            // If the service never wrote its lock file, there is no pid to kill and the step is
            // skipped.
            if (File.Exists(this["service.lock"]))
                Process.Start("kill", File.ReadAllText(this["service.lock"]).Trim()).WaitForExit();
        }

        private string Read(string name)
        {
            return File.Exists(this[name]) ? File.ReadAllText(this[name]) : "";
        }

        private void WaitForToolLog(string expected)
        {
            // Polls up to 200 times at 100 ms, about 20 s, and stops as soon as the log matches.
            // The final Assert reports the last log seen if it never matched.
            for (int i = 0; i < 200 && Read("tools.log") != expected; i++)
                Thread.Sleep(100);
            Assert.Equal(expected, Read("tools.log"));
        }

        [Fact]
        public void NotebookTabletNotebookSwitchesKeyboardTouchPadWifiAndNotifies()
        {
            // Z -9.81 leads to Notebook: the normal argument /power 0x00, the Notebook notice,
            // laptop mode "1" and highpriority 0.
            Sensors.WriteBase(this["sensors.xml"], -9.81);
            try
            {
                StartService();
                string log = "WifiPowerTool.exe /power 0x00\nTransformNotifier.exe Notebook\n";
                WaitForToolLog(log);
                Assert.Equal("1", Read(LaptopMode));
                Assert.Equal("1", Read(ModeChange));
                Assert.Equal("status 1\nhighpriority 0\n", Read("touchpad.state"));

                // Resets the mode change event so the next switch's "1" can be told apart from the
                // last one.
                File.WriteAllText(this[ModeChange], "0");
                // Z 9.81 leads to Tablet: the low argument /power 0x1601, the Tablet notice,
                // laptop mode "0" and highpriority 1.
                Sensors.WriteBase(this["sensors.xml"], 9.81);
                log += "WifiPowerTool.exe /power 0x1601\nTransformNotifier.exe Tablet\n";
                WaitForToolLog(log);
                Assert.Equal("0", Read(LaptopMode));
                Assert.Equal("1", Read(ModeChange));
                Assert.Equal("status 1\nhighpriority 1\n", Read("touchpad.state"));

                File.WriteAllText(this[ModeChange], "0");
                Sensors.WriteBase(this["sensors.xml"], -9.81);
                WaitForToolLog(log + "WifiPowerTool.exe /power 0x00\nTransformNotifier.exe Notebook\n");
                Assert.Equal("1", Read(LaptopMode));
                Assert.Equal("1", Read(ModeChange));
                Assert.Equal("status 1\nhighpriority 0\n", Read("touchpad.state"));
            }
            finally
            {
                StopService();
            }
        }

        [Fact]
        public void NullReadingChangesNothingAndShowToastOffStartsNoNotifier()
        {
            // Writing through the linked backslash name puts the setting where the service's
            // URI-style load of that name finds it. With ShowToast False, no notifier is started.
            File.WriteAllText(LinkBackslashPath(this["config"] + "\\BRIVERIA Flip\\setting.xml"),
                "<FlipSetting><UserSetting><ShowToast>False</ShowToast></UserSetting></FlipSetting>");
            // With no Z field there is no mode to act on. The fixed 2.5 s wait then shows that no
            // tool ran, no event changed and the touch pad was left alone.
            Sensors.WriteBase(this["sensors.xml"], null);
            try
            {
                StartService();
                Thread.Sleep(2500);
                Assert.Equal("", Read("tools.log"));
                Assert.Equal("0", Read(LaptopMode));
                Assert.Equal("0", Read(ModeChange));
                Assert.False(File.Exists(this["touchpad.state"]));

                Sensors.WriteBase(this["sensors.xml"], 9.81);
                WaitForToolLog("WifiPowerTool.exe /power 0x1601\n");
                // The extra 1.5 s wait gives a late notifier run time to appear in the log, so the
                // Assert below proves that none came.
                Thread.Sleep(1500);
                Assert.Equal("WifiPowerTool.exe /power 0x1601\n", Read("tools.log"));
                Assert.Equal("status 1\nhighpriority 1\n", Read("touchpad.state"));
            }
            finally
            {
                StopService();
            }
        }
    }
}
