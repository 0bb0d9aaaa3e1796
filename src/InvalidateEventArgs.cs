using System.Drawing;

namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the Invalidated event.
  /// </summary>
  public class InvalidateEventArgs : EventArgs
  {
    public Rectangle InvalidRect { get; }

    public InvalidateEventArgs(Rectangle invalidRect)
    {
      InvalidRect = invalidRect;
    }
  }

  /// <summary>
  /// Represents the method that handles an Invalidated event.
  /// </summary>
  public delegate void InvalidateEventHandler(object sender, InvalidateEventArgs e);
}
