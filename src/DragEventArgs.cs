namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the drag events of a control. The position is in pixels relative to the control; Effect, cast back to WPF by the caller, tells the drag source what the target accepts.
  /// </summary>
  public class DragEventArgs : EventArgs
  {
    public IDataObject Data { get; }
    public int X { get; }
    public int Y { get; }
    public DragDropEffects AllowedEffect { get; }
    public DragDropEffects Effect { get; set; }

    public DragEventArgs(IDataObject data, int x, int y, DragDropEffects allowedEffect, DragDropEffects effect)
    {
      Data = data;
      X = x;
      Y = y;
      AllowedEffect = allowedEffect;
      Effect = effect;
    }
  }

  /// <summary>
  /// Represents the method that handles a drag event.
  /// </summary>
  public delegate void DragEventHandler(object sender, DragEventArgs e);
}
