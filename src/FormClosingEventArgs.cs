namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the FormClosing event; setting Cancel keeps the form open.
  /// </summary>
  public class FormClosingEventArgs : ComponentModel.CancelEventArgs
  {
    public CloseReason CloseReason { get; }

    public FormClosingEventArgs(CloseReason closeReason, bool cancel) : base(cancel)
    {
      CloseReason = closeReason;
    }
  }

  /// <summary>
  /// Represents the method that handles a FormClosing event.
  /// </summary>
  public delegate void FormClosingEventHandler(object sender, FormClosingEventArgs e);
}
