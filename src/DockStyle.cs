namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the border of the parent that a control is docked to.
  /// </summary>
  public enum DockStyle
  {
    None,
    Top,
    Bottom,
    Left,
    Right,
    Fill
  }
}
