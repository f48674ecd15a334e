/*
 * Keeps a single instance running: the constructor creates a named semaphore keyed by the assembly
 * name, and if it already existed, the new process exits with code -1.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace TransformNotifier
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private readonly Semaphore singleInstanceWatcher_;
        private readonly bool createdNew_;

        public App()
        {
            singleInstanceWatcher_ = new Semaphore(0, 1, Assembly.GetExecutingAssembly().GetName().Name, out createdNew_);
            if (!createdNew_)
                Environment.Exit(-1);
        }
    }
}
