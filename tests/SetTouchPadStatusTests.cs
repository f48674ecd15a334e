/*
 * Checks how SetTouchPadStatus.exe handles the arguments "1" and "0" by reading back the status
 * and highpriority lines in touchpad.state after each run. Each test first copies one build of the
 * touch pad library into the folder the program looks in, runs the program, and compares the state
 * text. Builds that lack the high-priority exports or a required init export cover the fallback
 * path and the failed load. A test with no registry value covers a program that cannot find the
 * library at all.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SetTouchPadStatus.exe as the installer and the service start it, on the loader and touch
    /// pad driver stand-ins (stubs/native).
    /// </summary>
    public class SetTouchPadStatusTests : TestFolder
    {
        private readonly string _program = Path.Combine(Programs.Out, "SetTouchPadStatus.exe");

        /// <summary>
        /// The registry value names touchpad/ with its trailing separator. That folder is the
        /// parent of the AsTPCenter/x64 folder the library is copied into, so the two must be
        /// changed together.
        /// </summary>
        private void InstallDriver(string build)
        {
            string folder = this["touchpad/AsTPCenter/x64"];
            Directory.CreateDirectory(folder);
            File.Copy(build, Path.Combine(folder, "AsusTPApi.dll"));
            Programs.SetRegistryKey(this, @"SOFTWARE\ASUS\ASUS Smart Gesture", "InstalledDir", this["touchpad/"]);
        }

        /// <summary>
        /// Throws if touchpad.state was never written, so tests that expect no write use
        /// File.Exists instead.
        /// </summary>
        private string State()
        {
            return File.ReadAllText(this["touchpad.state"]);
        }

        [Fact]
        public void OneForceDisablesAndZeroHandsBackToTheUsersSetting()
        {
            InstallDriver(Path.Combine(Programs.Out, "AsTPCenter", "x64", "AsusTPApi.dll"));

            Programs.Run(this, _program, "1");
            // With the full build, "1" sets both status and highpriority to 1. "0" then clears
            // only highpriority and leaves status at 1.
            Assert.Equal("status 1\nhighpriority 1\n", State());

            Programs.Run(this, _program, "0");
            Assert.Equal("status 1\nhighpriority 0\n", State());
        }

        [Fact]
        public void WithoutHighPriorityExportsThePlainStatusIsSwitched()
        {
            InstallDriver(Path.Combine(Programs.Out, "stubs", "AsusTPApi.nohighpriority.dll"));

            // Without the high-priority exports the program switches the plain status, so "1"
            // turns it to 0 and "0" turns it back to 1.
            Programs.Run(this, _program, "1");
            Assert.Equal("status 0\nhighpriority 0\n", State());

            string again = Programs.Run(this, _program, "1");
            Assert.Contains("trying to turn Off, do nothing", again);

            Programs.Run(this, _program, "0");
            Assert.Equal("status 1\nhighpriority 0\n", State());
        }

        [Fact]
        public void NoRegistryKeyCannotGetPathAndLeavesTheTouchPadAlone()
        {
            // No driver is installed here, so the registry value the program reads is absent.
            string output = Programs.Run(this, _program, "1");
            Assert.Contains("cannot get path", output);
            Assert.False(File.Exists(this["touchpad.state"]));
        }

        [Fact]
        public void MissingRequiredExportFailsTheLoadAndWritesNothing()
        {
            // With the init export missing, both failure lines are printed and the state file is
            // never created.
            InstallDriver(Path.Combine(Programs.Out, "stubs", "AsusTPApi.noinit.dll"));

            string output = Programs.Run(this, _program, "1");
            Assert.Contains("ATPDLL_AsusTPHwInit fail.", output);
            Assert.Contains("LoadASUSTPLibrary fail", output);
            Assert.False(File.Exists(this["touchpad.state"]));
        }
    }
}
