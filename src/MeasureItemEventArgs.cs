using System.Drawing;

namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the MeasureItem event; handlers set ItemHeight and ItemWidth in pixels.
  /// </summary>
  public class MeasureItemEventArgs : EventArgs
  {
    public Graphics Graphics { get; }
    public int Index { get; }
    public int ItemHeight { get; set; }
    public int ItemWidth { get; set; }

    public MeasureItemEventArgs(Graphics graphics, int index, int itemHeight)
    {
      Graphics = graphics;
      Index = index;
      ItemHeight = itemHeight;
    }
  }

  /// <summary>
  /// Represents the method that handles a MeasureItem event.
  /// </summary>
  public delegate void MeasureItemEventHandler(object sender, MeasureItemEventArgs e);
}
