/*
 * Runs WifiControl.exe with "0" or "1" in a prepared app/ folder and checks the tool runs recorded
 * in tools.log. Setting writes a wifiSetting.xml with one project entry giving a name pattern, a
 * vendor, a minimum driver version and the two power arguments. Adapter writes wmi.xml with two
 * drivers of the same vendor but different ClassGuid values. The tests vary the vendor, the driver
 * version and the setting file to cover the low and normal arguments, the bin file lookup, and the
 * cases that start no tool.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// WifiControl.exe as the installer and the service start it, each run a fresh process, on the
    /// WMI stand-in and the vendor tool stand-in. The program is installed in app/ and joins the
    /// tool's path with "\\": it checks for "app\WifiPowerTool.exe", one file name here, while
    /// Mono starts "app/WifiPowerTool.exe", so the tool lies at the one and is linked from the other.
    /// </summary>
    public class WifiControlTests : TestFolder
    {
        private readonly string _program;

        public WifiControlTests()
        {
            Directory.CreateDirectory(this["app"]);
            foreach (string file in new[] { "WifiControl.exe", "WmiStandIn.dll" })
                File.Copy(Path.Combine(Programs.Out, file), Path.Combine(this["app"], file));
            _program = Path.Combine(this["app"], "WifiControl.exe");
            File.Copy(Path.Combine(Programs.Out, "stubs", "VendorTool.exe"), this["app/WifiPowerTool.exe"]);
            LinkBackslashPath(this["app\\WifiPowerTool.exe"]);
            Programs.SetRegistryKey(this, @"SYSTEM\HardwareConfig\Current", "SystemProductName", "BR-Flip 14");
        }

        private void Setting(string vendor, string lowPowerArg)
        {
            Directory.CreateDirectory(this["WifiPower"]);
            File.WriteAllText(this["WifiPower/wifiSetting.xml"],
                "<Product><Project name=\"BR-FLIP*\" wlanVersion=\"20.0.0.0\" venderID=\"" + vendor + "\" exeName=\"WifiPowerTool.exe\">"
                + "<LowPowerArg>" + lowPowerArg + "</LowPowerArg><NormalPowerArg>/power 0x00</NormalPowerArg></Project></Product>");
        }

        /// <summary>
        /// The second driver has another ClassGuid and version 99.0.0.0. Because the older-driver
        /// test still fails with it present, only the first driver's version decides support.
        /// </summary>
        private void Adapter(string vendor, string driverVersion)
        {
            // "&amp;" is the XML escape, so HardWareID reads as PCI\VEN_ followed by the vendor,
            // then &DEV_0042.
            File.WriteAllText(this["wmi.xml"], "<Instances>"
                + "<Win32_PnPSignedDriver ClassGuid=\"{4D36E972-E325-11CE-BFC1-08002BE10318}\" HardWareID=\"PCI\\VEN_" + vendor + "&amp;DEV_0042\" DriverVersion=\"" + driverVersion + "\" />"
                + "<Win32_PnPSignedDriver ClassGuid=\"{4D36E96B-E325-11CE-BFC1-08002BE10318}\" HardWareID=\"PCI\\VEN_" + vendor + "&amp;DEV_0001\" DriverVersion=\"99.0.0.0\" />"
                + "</Instances>");
        }

        private string ToolLog()
        {
            return File.Exists(this["tools.log"]) ? File.ReadAllText(this["tools.log"]) : "";
        }

        [Fact]
        public void MatchingMachineRunsTheToolWithTheLowThenTheNormalArgument()
        {
            Setting("8086", "/power 0x1601");
            Adapter("8086", "20.70.0.5");

            // "0" runs the tool with the low argument and "1" with the normal one, in that order
            // in the log.
            Programs.Run(this, _program, "0");
            Programs.Run(this, _program, "1");

            Assert.Equal("WifiPowerTool.exe /power 0x1601\nWifiPowerTool.exe /power 0x00\n", ToolLog());
        }

        [Fact]
        public void QualcommLowPowerUsesItsBinFileAndElseTheDefault()
        {
            Setting("168C", "/scpt ctl.bin");
            Adapter("168C", "20.70.0.5");
            // The bin file is created under the single backslash-joined name the program checks.
            // After it is deleted, the second run falls back to defualt.bin in app, spelled as the
            // program spells it.
            File.WriteAllText(this["WifiPower\\Qualcomm\\ctl.bin"], "");

            Programs.Run(this, _program, "0");
            File.Delete(this["WifiPower\\Qualcomm\\ctl.bin"]);
            Programs.Run(this, _program, "0");

            // Mono splits a child's command line the way a shell does, which drops backslashes.
            string expected = "WifiPowerTool.exe /scpt WifiPower\\Qualcomm\\ctl.bin\n"
                + "WifiPowerTool.exe /scpt " + this["app"] + "\\defualt.bin\n";
            Assert.Equal(expected.Replace("\\", ""), ToolLog());
        }

        [Fact]
        public void OlderDriverIsNotSupported()
        {
            Setting("8086", "/power 0x1601");
            Adapter("8086", "19.51.0.1");

            // Calls SetPowerWithCheck(0) directly to capture its printed refusal. The normal run
            // that follows must also start no tool.
            string output = Programs.CSharp(this, _program, "print(WifiControl.Program.SetPowerWithCheck(0));");
            Programs.Run(this, _program, "0");

            Assert.Contains("This machine does not support wifi power setting", output);
            Assert.Equal("", ToolLog());
        }

        [Fact]
        public void NoMatchingEntryOrNoReadableSettingRunsNoTool()
        {
            // Three runs that start no tool: one with no setting file, one with setting vendor
            // 14C3 against adapter vendor 8086, and one with a setting file cut off mid-element.
            Adapter("8086", "20.70.0.5");
            Programs.Run(this, _program, "0");

            Setting("14C3", "/power 0x1601");
            Programs.Run(this, _program, "0");

            File.WriteAllText(this["WifiPower/wifiSetting.xml"], "<Product><Project name=\"BR-FLIP*\" venderID=\"8086\"");
            Programs.Run(this, _program, "0");

            Assert.Equal("", ToolLog());
        }
    }
}
