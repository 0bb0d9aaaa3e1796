namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the Layout event.
  /// </summary>
  public class LayoutEventArgs : EventArgs
  {
    public Control AffectedControl { get; }
    public string AffectedProperty { get; }

    public LayoutEventArgs(Control affectedControl, string affectedProperty)
    {
      AffectedControl = affectedControl;
      AffectedProperty = affectedProperty;
    }
  }
}
