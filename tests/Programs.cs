using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;

namespace Tests
{
    /// <summary>
    /// Runs the built programs in out/ as separate processes under Mono, as the installer and the
    /// service start them, with the stand-ins' settings pointed at one test's folder.
    /// </summary>
    public static class Programs
    {
        public static readonly string Out = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "out"));

        public static string Run(TestFolder test, string program, string arguments)
        {
            return Start(test, "mono", "\"" + program + "\" " + arguments);
        }

        /// <summary>
        /// Evaluates a C# statement in a fresh process (Mono's csharp) with the program loaded,
        /// for an entry point other than Main.
        /// </summary>
        public static string CSharp(TestFolder test, string program, string statement)
        {
            return Start(test, "csharp", "\"-r:" + program + "\" -e \"" + statement + "\"");
        }

        public static string Start(TestFolder test, string fileName, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = test.Root,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = test["registry"];
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = test["config"];
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = Out;
            start.EnvironmentVariables["STUB_TOUCHPAD_STATE"] = test["touchpad.state"];
            start.EnvironmentVariables["STUB_TOOL_LOG"] = test["tools.log"];
            start.EnvironmentVariables["STUB_WMI_DATA"] = test["wmi.xml"];
            start.EnvironmentVariables["STUB_EVENT_DIR"] = test["events"];
            start.EnvironmentVariables["STUB_SENSOR_DATA"] = test["sensors.xml"];
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Writes a key of Mono's emulated registry (HKLM, under the test's MONO_REGISTRY_PATH)
        /// in the file format Mono keeps it in. Values are strings, or ints for DWORDs.
        /// </summary>
        public static void SetRegistryKey(TestFolder test, string key, params object[] namesAndValues)
        {
            string folder = Path.Combine(test["registry"], "LocalMachine", key.Replace('\\', '/').ToLowerInvariant());
            Directory.CreateDirectory(folder);
            List<string> lines = new List<string> { "<values>" };
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                object value = namesAndValues[i + 1];
                lines.Add(string.Format("<value name=\"{0}\" type=\"{1}\">{2}</value>",
                    namesAndValues[i], value is int ? "int" : "string", SecurityElement.Escape(value.ToString())));
            }
            lines.Add("</values>");
            File.WriteAllLines(Path.Combine(folder, "values.xml"), lines);
        }
    }
}
