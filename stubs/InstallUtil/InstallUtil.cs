// Stand-in for the .NET Framework's InstallUtil, the host program that loads an installer
// assembly; Mono's installutil passes no /Name=value parameters and Mono's Installer raises no
// events. It does only what InstallUtil does for the suite's installers: load the assembly,
// create each [RunInstaller(true)] installer with an InstallContext from the /Name=value
// arguments, and install (BeforeInstall, install, AfterInstall, then commit) or, with /u,
// uninstall (BeforeUninstall, uninstall, AfterUninstall).
// usage: InstallUtil.exe [/u] [/Name=value ...] assembly
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;

namespace InstallUtil
{
    class Program
    {
        static void Main(string[] args)
        {
            string[] options = args.Take(args.Length - 1).ToArray();
            bool uninstall = options.Any(o => o.Equals("/u", StringComparison.OrdinalIgnoreCase) || o.Equals("/uninstall", StringComparison.OrdinalIgnoreCase));
            // The framework's InstallContext drops the leading / or - of a /Name=value argument;
            // Mono's keeps it in the name, so it is dropped here.
            InstallContext context = new InstallContext(null, options.Select(o => o.TrimStart('/', '-')).ToArray());
            Assembly assembly = Assembly.LoadFrom(args[args.Length - 1]);

            foreach (Type type in assembly.GetTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
                    continue;

                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = context;
                IDictionary state = new Hashtable();
                if (uninstall)
                {
                    Raise(installer, "OnBeforeUninstall", state);
                    installer.Uninstall(state);
                    Raise(installer, "OnAfterUninstall", state);
                }
                else
                {
                    Raise(installer, "OnBeforeInstall", state);
                    installer.Install(state);
                    Raise(installer, "OnAfterInstall", state);
                    installer.Commit(state);
                }
            }
        }

        private static void Raise(Installer installer, string method, IDictionary state)
        {
            typeof(Installer).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { state });
        }
    }
}
