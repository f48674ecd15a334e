using System.ServiceProcess;

namespace TransformService
{
    static class Program
    {
        /// <summary>
        /// Started by the service manager (mono-service off Windows).
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new FlipService() });
        }
    }
}
