namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the ControlAdded and ControlRemoved events.
  /// </summary>
  public class ControlEventArgs : EventArgs
  {
    public Control Control { get; }

    public ControlEventArgs(Control control)
    {
      Control = control;
    }
  }

  /// <summary>
  /// Represents the method that handles a ControlAdded or ControlRemoved event.
  /// </summary>
  public delegate void ControlEventHandler(object sender, ControlEventArgs e);
}
