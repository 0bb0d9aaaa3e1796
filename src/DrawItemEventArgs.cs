using System.Drawing;

namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the DrawItem event of an owner-drawn list. Bounds are in pixels of Graphics, and BackColor and ForeColor are the colours of the item's state, the highlight ones when it is selected.
  /// </summary>
  public class DrawItemEventArgs : EventArgs
  {
    public Graphics Graphics { get; }
    public Font Font { get; }
    public Rectangle Bounds { get; }
    public int Index { get; }
    public Color BackColor { get; }
    public Color ForeColor { get; }

    public DrawItemEventArgs(Graphics graphics, Font font, Rectangle bounds, int index, Color backColor, Color foreColor)
    {
      Graphics = graphics;
      Font = font;
      Bounds = bounds;
      Index = index;
      BackColor = backColor;
      ForeColor = foreColor;
    }
  }

  /// <summary>
  /// Represents the method that handles a DrawItem event.
  /// </summary>
  public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);
}
