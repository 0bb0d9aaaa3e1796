namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the Scroll event.
  /// </summary>
  public class ScrollEventArgs : EventArgs
  {
    public ScrollEventType Type { get; }
    public int NewValue { get; }

    public ScrollEventArgs(ScrollEventType type, int newValue)
    {
      Type = type;
      NewValue = newValue;
    }
  }

  /// <summary>
  /// Represents the method that handles a Scroll event.
  /// </summary>
  public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);
}
