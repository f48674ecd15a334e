using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The installer as InstallUtil (its stand-in) runs it, installed in inst/app beside the
    /// helpers it starts. It starts them by "inst/app\X.exe"; Mono starts inst/app/X.exe but gives
    /// the program that name, so its own folder, for WifiControl, is inst/.
    /// </summary>
    public class LorvaRixInstallerTests : TestFolder
    {
        private const string AutoRotation = @"SOFTWARE\Microsoft\Windows\CurrentVersion\AutoRotation";
        private readonly string _installUtil = Path.Combine(Programs.Out, "stubs", "InstallUtil.exe");

        public LorvaRixInstallerTests()
        {
            Directory.CreateDirectory(this["inst/app/WifiPower"]);
            foreach (string file in new[] { "LorvaRix.dll", "TransformLib.dll", "Microsoft.Win32.Registry.dll", "SetTouchPadStatus.exe", "WifiControl.exe" })
                File.Copy(Path.Combine(Programs.Out, file), this["inst/app/" + file]);
            File.Copy(Path.Combine(Programs.Out, "wifiSetting.xml"), this["inst/app/WifiPower/wifiSetting.xml"]);
            // WifiControl takes inst/ as its own folder, so the WMI library must lie there.
            File.Copy(Path.Combine(Programs.Out, "WmiStandIn.dll"), this["inst/WmiStandIn.dll"]);
            File.Copy(Path.Combine(Programs.Out, "stubs", "VendorTool.exe"), this["inst/app/ATK.exe"]);
            File.Copy(Path.Combine(Programs.Out, "stubs", "SensorToggling.exe"), this["inst/app/SensorToggling.exe"]);
            // The tool lies in inst/ and is linked under the backslash name that WifiControl
            // checks for.
            File.Copy(Path.Combine(Programs.Out, "stubs", "VendorTool.exe"), this["inst/WifiPowerTool.exe"]);
            LinkBackslashPath(this["inst\\WifiPowerTool.exe"]);
        }

        [Fact]
        public void InstallCopiesTheWifiSettingAndTopLevelBinFilesFromSourceDir()
        {
            Directory.CreateDirectory(this["src/sub"]);
            File.WriteAllText(this["src/wifiSetting.xml"], "<Product />");
            File.WriteAllText(this["src/a.bin"], "a");
            File.WriteAllText(this["src/b.bin"], "b");
            File.WriteAllText(this["src/sub/c.bin"], "c");

            Programs.Run(this, _installUtil, "/SourceDir=" + this["src/"] + " " + this["inst/app/LorvaRix.dll"]);

            // The setting lands under the test folder's WifiPower, not beside the installer.
            Assert.Equal("<Product />", File.ReadAllText(this["WifiPower/wifiSetting.xml"]));
            // Only top-level .bin files are copied, so sub/c.bin stays behind. The Qualcomm folder
            // takes its backslash name.
            Assert.Equal(new[] { "a.bin", "b.bin" }, Directory.GetFiles(this["WifiPower\\Qualcomm"]).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void InstallAndUninstallReadInstallUtilToTheEndOfItsOutput()
        {
            // The installer's InstallUtil path, relative to its folder here; the script writes
            // more than a pipe holds and logs its verb only when all of it was read.
            string installUtil = LinkBackslashPath(this["inst/app/C:\\Windows\\Microsoft.NET\\Framework\\v4.0.30319\\InstallUtil.exe"]).Replace('\\', '/');
            // If the installer stops reading, timeout ends cat after 10 seconds and the echo is
            // skipped, so the log stays short instead of the test hanging.
            File.WriteAllText(installUtil, "#!/bin/sh\nhead -c 200000 /dev/zero | timeout 10 cat && echo \"$1 read\" >> \"" + this["installutil.log"] + "\"\n");
            Programs.Start(this, "chmod", "+x \"" + installUtil + "\"");
            Directory.CreateDirectory(this["src"]);

            Programs.Run(this, _installUtil, "/SourceDir=" + this["src/"] + " " + this["inst/app/LorvaRix.dll"]);
            Programs.Run(this, _installUtil, "/u " + this["inst/app/LorvaRix.dll"]);

            Assert.Equal("/i read\n/u read\n", File.ReadAllText(this["installutil.log"]));
        }

        [Fact]
        public void InstallWithoutSourceDirCopiesNothing()
        {
            // Without /SourceDir no copy step runs.
            Programs.Run(this, _installUtil, this["inst/app/LorvaRix.dll"]);

            // Neither the setting folder nor its Qualcomm subfolder may be created.
            Assert.False(Directory.Exists(this["WifiPower"]));
            Assert.False(Directory.Exists(this["WifiPower\\Qualcomm"]));
        }

        [Fact]
        public void UninstallGivesBackTouchPadKeyboardWifiAndRotationOnlyWhenOff()
        {
            Programs.SetRegistryKey(this, @"SOFTWARE\ASUS\ASUS Smart Gesture", "InstalledDir", Programs.Out + "/");
            Programs.SetRegistryKey(this, @"SYSTEM\HardwareConfig\Current", "SystemProductName", "BR-Flip 14");
            // Rotation starts off so that uninstall has to turn it on.
            Programs.SetRegistryKey(this, AutoRotation, "Enable", 0);
            File.Copy(Path.Combine(Programs.Out, "..", "stubs", "data", "wmi.xml"), this["wmi.xml"]);
            // The touch pad starts force-disabled, with highpriority 1.
            File.WriteAllText(this["touchpad.state"], "status 1\nhighpriority 1\n");
            string rotation = Path.Combine(this["registry/LocalMachine"], AutoRotation.Replace('\\', '/').ToLowerInvariant(), "values.xml");

            Programs.Run(this, _installUtil, "/u " + this["inst/app/LorvaRix.dll"]);

            // Uninstall clears only highpriority and keeps the user's status.
            Assert.Equal("status 1\nhighpriority 0\n", File.ReadAllText(this["touchpad.state"]));
            // Each tool runs exactly once, the keyboard tool before the wifi tool.
            Assert.Equal("ATK.exe 1\nWifiPowerTool.exe /power 0x00\n", File.ReadAllText(this["tools.log"]));
            Assert.Contains(">1</value>", File.ReadAllText(rotation));

            // On a second uninstall rotation is already on, and the value must stay 1.
            Programs.Run(this, _installUtil, "/u " + this["inst/app/LorvaRix.dll"]);
            Assert.Contains(">1</value>", File.ReadAllText(rotation));
        }
    }
}
