using System.Drawing;

namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the Paint event.
  /// </summary>
  public class PaintEventArgs : EventArgs
  {
    public Graphics Graphics { get; }
    public Rectangle ClipRectangle { get; }

    public PaintEventArgs(Graphics graphics, Rectangle clipRectangle)
    {
      Graphics = graphics;
      ClipRectangle = clipRectangle;
    }
  }

  /// <summary>
  /// Represents the method that handles a Paint event.
  /// </summary>
  public delegate void PaintEventHandler(object sender, PaintEventArgs e);
}
