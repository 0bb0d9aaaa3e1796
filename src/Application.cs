using System.Windows.Threading;

namespace System.Windows.Forms
{
  /// <summary>
  /// Provides the message-loop calls of an application.
  /// </summary>
  public static class Application
  {
    /// <summary>
    /// Processes the WPF dispatcher's pending work, down to background priority, and returns.
    /// </summary>
    public static void DoEvents()
    {
      DispatcherFrame frame = new DispatcherFrame();
      Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
      Dispatcher.PushFrame(frame);
    }
  }
}
