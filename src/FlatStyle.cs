namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the style of a control.
  /// </summary>
  public enum FlatStyle
  {
    Flat,
    Standard
  }
}
