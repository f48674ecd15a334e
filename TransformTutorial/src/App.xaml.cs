/*
 * Lets only one copy of the application run: the constructor creates a named system semaphore and
 * ends the process if it already exists.
 */
using System.Windows;
using System;
using System.Reflection;
using System.Threading;

namespace TransformTutorial {
  /// <summary>
  ///   Interaction logic for App.xaml
  /// </summary>
  public partial class App : Application {
    private readonly Semaphore singleInstanceWatcher_;
    private readonly bool createdNew_;
    public App() {
      // The semaphore is named after the assembly, so every running copy shares it, and
      // createdNew_ is false when another copy created it first.
      singleInstanceWatcher_ = new Semaphore(0, 1, Assembly.GetExecutingAssembly().GetName().Name, out createdNew_);
      // Exit code -1 marks a second copy that shut down at once.
      if (!createdNew_)
        Environment.Exit(-1);
    }
  }
}
