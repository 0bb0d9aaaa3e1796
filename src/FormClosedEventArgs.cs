namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the FormClosed event.
  /// </summary>
  public class FormClosedEventArgs : EventArgs
  {
    public CloseReason CloseReason { get; }

    public FormClosedEventArgs(CloseReason closeReason)
    {
      CloseReason = closeReason;
    }
  }

  /// <summary>
  /// Represents the method that handles a FormClosed event.
  /// </summary>
  public delegate void FormClosedEventHandler(object sender, FormClosedEventArgs e);
}
