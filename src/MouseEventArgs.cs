namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the mouse events; the position is in pixels relative to the control.
  /// </summary>
  public class MouseEventArgs : EventArgs
  {
    public MouseButtons Button { get; }
    public int Clicks { get; }
    public int X { get; }
    public int Y { get; }
    public int Delta { get; }
    public Drawing.Point Location => new Drawing.Point(X, Y);

    public MouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
    {
      Button = button;
      Clicks = clicks;
      X = x;
      Y = y;
      Delta = delta;
    }
  }

  /// <summary>
  /// Represents the method that handles a mouse event.
  /// </summary>
  public delegate void MouseEventHandler(object sender, MouseEventArgs e);
}
