// Stand-in for the vendor programs the suite starts with a command line to act on a device: the
// Wi-Fi power tool that wifiSetting.xml names, and ATK.exe (keyboard light). Copied under their
// names, it appends its file name and arguments, one line a run, to the file that STUB_TOOL_LOG
// names (default: tools.log in the working folder).
using System;
using System.IO;
using System.Reflection;

namespace VendorTool
{
    class Program
    {
        static void Main(string[] args)
        {
            string location = Assembly.GetEntryAssembly().Location;
            string name = location.Substring(location.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            string log = Environment.GetEnvironmentVariable("STUB_TOOL_LOG");
            File.AppendAllText(string.IsNullOrEmpty(log) ? "tools.log" : log, name + " " + string.Join(" ", args) + "\n");
        }
    }
}
