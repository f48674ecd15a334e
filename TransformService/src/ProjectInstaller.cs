/*
 * Installs the service under LocalSystem with automatic start; install tools find it through
 * RunInstaller. The after-install handler does nothing.
 */
using System.Configuration.Install;
using System.ServiceProcess;

namespace TransformService
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {

        }
    }
}
